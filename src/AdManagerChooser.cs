/*
 * Holds a list of ad-network IDs and their integer shares, fills both from a backend reply, and
 * passes the shares to a ShuffledDistribution. ReadADManagerDistribution is a coroutine that
 * replaces both arrays and then calls GenerateDistribution, while GetProportion looks up one ID's
 * share by its array index.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class AdManagerChooser
{
    public string[] AdManagerIDs;
    public ShuffledDistribution AdDistribution;
    public string AppID = "general";

    /// <summary>
    /// Returns the share of the first matching ID, or 0 when the ID is absent or its index lies
    /// past the end of Proportion.
    /// </summary>
    public int GetProportion(string AdManagerID)
    {
        for (int i = 0; i < AdManagerIDs.Length; i++)
        {
            if (AdManagerID == AdManagerIDs[i])
            {
                if (i < AdDistribution.Proportion.Length)
                {
                    return AdDistribution.Proportion[i];
                }
                else
                {
                    return 0;
                }
            }
        }
        return 0;
    }

    public IEnumerator ReadADManagerDistribution()
    {
        WWWForm form = new WWWForm();
        form.AddField("appID", AppID);
        WWW www = new WWW("http://www.ads-backend.example/installs/addManagersDistribution.php", form);
        yield return www;
        // On a request error only the message is logged, and the arrays set in the inspector stay
        // as they were.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            string[] managers = { "#" };
            string[] records = www.text.Split(managers, StringSplitOptions.RemoveEmptyEntries);
            // An empty reply yields no records, so nothing is replaced and GenerateDistribution is
            // not called.
            if (records.Length > 0)
            {
                // Both arrays are sized by the raw record count: for "a|3#b|x#c|1" they get length
                // 3, a→3 and c→1 fill indices 0 and 1, and index 2 keeps a null ID and share 0
                // because b was skipped.
                AdManagerIDs = new string[records.Length];
                AdDistribution.Proportion = new int[records.Length];
                int recordsCount = 0;
                foreach (string record in records)
                {
                    string[] fields = { "|" };
                    string[] values = record.Split(fields, StringSplitOptions.RemoveEmptyEntries);
                    // Records without exactly two fields, or whose share is not a number, are skipped.
                    int share;
                    if (values.Length != 2 || !int.TryParse(values[1], out share))
                    {
                        continue;
                    }
                    AdManagerIDs[recordsCount] = values[0];
                    AdDistribution.Proportion[recordsCount] = share;
                    recordsCount++;
                }
                this.AdDistribution.GenerateDistribution();
            }
        }
    }
}
