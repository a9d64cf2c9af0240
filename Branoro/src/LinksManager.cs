/*
 * Shows a machine's data rows in a UIList and can fetch data from the web API. OpenWithMachine
 * builds one row per data entry and fills it, and Close clears the list and hides the panel. The
 * Test action only requests, wraps and parses the response and logs the item count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LinksManager : MonoBehaviour
{
    public UIList contentList;
    public string apiUrl = "https://totem-data.example/rest/Totem/GetData";

    LinksMachine currentMachine;
    List<LinksDataRow> currentRows;
    public void OpenWithMachine(LinksMachine linksMachine)
    {
        currentMachine = linksMachine;
        currentRows = new List<LinksDataRow>();
        // The loop below runs over the returned rows and reads data at the same positions, so
        // CreateList must return no more rows than requested.
        currentRows = contentList.CreateList<LinksDataRow>(currentMachine.linksData.data.Count);

        //fill it with linksMachine.linksData;
        for (int i = 0; i < currentRows.Count; i++)
        {
            LinksDataRow row = currentRows[i];
            LinksDataEntry rowData = linksMachine.linksData.data[i];
            // set image sprite
            row.icon.sprite = rowData.icon;
            // For example, name Speed, value 12 and units m/s give Speed: 12 m/s.
            row.dataText.text = rowData.name + ": " + rowData.dataValue + " " + rowData.units;
        }
    }

    [ContextMenu("Test")]
    void Test()
    {
        GetDataFromAPI((json) => {

            string start = "{\"items\":";
            string end = "}";
            // Nests the bare array under items so JsonUtility can parse it into LinksDataModel.
            string full = start + json + end;
            Debug.Log(full);

            try
            {
                var model = JsonUtility.FromJson<Cydazo.Links.LinksDataModel>(full);
                Debug.Log(model.items.Length);
            }catch(Exception e)
            {
                Debug.Log(e.Message);
            }

        });
    }
    void GetDataFromAPI(Action<string> callback)
    {
        StartCoroutine(GettingDataFromAPI(callback));
    }
    IEnumerator GettingDataFromAPI(Action<string> callback)
    {
        UnityWebRequest www = UnityWebRequest.Get(apiUrl);

        yield return www.SendWebRequest();

        // The callback runs only on success; the request is disposed either way.
        if (string.IsNullOrEmpty(www.error))
        {
            callback(www.downloadHandler.text);
        }
        else
        {
            Debug.LogWarning(www.error);
        }
        www.Dispose();
    }

    public void Close()
    {
        contentList.ClearCurrentList();
        gameObject.SetActive(false);
    }
}
