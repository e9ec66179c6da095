using System;
using System.Collections.Generic;

/// <summary>
/// Lifetime statistics keyed by Record, kept in GameData.records (one entry per record that has a
/// value; a record with none reads 0). Counts and totals are both held as doubles.
/// </summary>
public static class RecordsController
{
    public static int GetIntRecord(Record record)
    {
        return (int)GetDoubleRecord(record);
    }

    public static double GetDoubleRecord(Record record)
    {
        int index = IndexOf(record);
        return index < 0 ? 0d : GameData.records[index].rDat;
    }

    public static void IncrementRecord(Record record, double amount = 1d)
    {
        SetRecord(record, GetDoubleRecord(record) + amount);
    }

    public static void SetRecord(Record record, double value)
    {
        RecordDoubleData data = new RecordDoubleData { rEnum = record, rDat = value };
        int index = IndexOf(record);
        if (index < 0)
        {
            GameData.records.Add(data);
        }
        else
        {
            GameData.records[index] = data;
        }
    }

    private static int IndexOf(Record record)
    {
        return GameData.records.FindIndex(data => data.rEnum == record);
    }
}
