/*
 * Maps each CameraType to a Camera from a list filled in the inspector, so other code can fetch or
 * toggle a camera by type through static calls. The map is built in Awake, so both static methods
 * need that Awake to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Assigned by each Awake with no duplicate check, so the last one to wake is the one used.
    /// </summary>
    public static CameraController Instance;
    public enum CameraType
    {
        Main,
        Mob
    }

    [Serializable]
    public struct CameraDefinition
    {
        public CameraType CameraTypeAssigned;
        public Camera CameraInstance;
    }

    public List<CameraDefinition> CameraDefinitions = new List<CameraDefinition>();

    private Dictionary<CameraType, Camera> CameraLookUp = new Dictionary<CameraType, Camera>();

    private void Awake()
    {
        Instance = this;
        foreach(CameraDefinition definition in CameraDefinitions)
        {
            // Dictionary.Add throws if the list repeats a CameraType.
            CameraLookUp.Add(definition.CameraTypeAssigned, definition.CameraInstance);
        }
    }

    /// <summary>
    /// Returns null for an unregistered type.
    /// </summary>
    public static Camera GetCameraOfType( CameraType cameraType )
    {
        if( Instance.CameraLookUp.ContainsKey(cameraType) )
        {
            return Instance.CameraLookUp[cameraType];
        }
        return null;
    }    

    public static void SetCameraState(CameraType cameraType, bool state)
    {
        // Unlike GetCameraOfType, an unregistered type throws KeyNotFoundException here.
        Camera cam = Instance.CameraLookUp[cameraType];
        cam.enabled = state;
    }
}
