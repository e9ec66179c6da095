// Stand-in for the PlayFab SDK's JSON object: a CloudScript function's result, which prints as JSON.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
