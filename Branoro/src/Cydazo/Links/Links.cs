/*
 * Polls a web API for machine production data and pushes it to LinksAllMachinesUI. Start launches
 * a loop that starts a request coroutine every updatesInterval seconds. A successful response is
 * wrapped into an object and parsed into LinksDataModel, then PrepareData turns it into
 * MachineProductionData through DataTemplates and hands it to SetData. Failed requests or parses
 * are only logged, so the UI keeps the last good data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SuperToggles;
using UnityEngine;
using UnityEngine.Networking;

namespace Cydazo.Links
{
    public class Links : MonoBehaviour
    {
        [SerializeField]
        SuperToggable loading;

        public DataTemplates dataTemplates;

        [SerializeField]
        TextAsset mockJSON;

        public LinksAllMachinesUI allMachinesUI;

        [Range(0.1f, 10f)]
        public float updatesInterval = 1f;

        public string apiUrl = "https://totem-data.example/rest/Totem/GetData";

        Coroutine updatesRoutine;

        #region getting updates
        /// <summary>
        /// Each call starts a new polling loop and keeps only the latest handle in updatesRoutine.
        /// </summary>
        [ContextMenu("Start Updates")]
        public void StartUpdates()
        {
            updatesRoutine = StartCoroutine(GettingUpdates());
        }
        [ContextMenu("Stop Updates")]
        public void StopUpdates()
        {
            // Stops only the polling loop; request coroutines already started still finish and
            // update the UI.
            if (updatesRoutine != null)
            {
                StopCoroutine(updatesRoutine);
                updatesRoutine = null;
            }
        }

        void Start()
        {
            StartUpdates();
        }

        private void OnDisable()
        {
            // Stops the loop and any request in flight, so no callback reaches the UI while
            // disabled. Re-enabling does not restart polling, because Start runs only once.
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        IEnumerator GettingUpdates()
        {
            while (true)
            {
                GetDataAndUpdate();
                // The wait does not depend on the response, so a slow API can leave several
                // requests in flight, each updating the UI as its response arrives.
                yield return new WaitForSeconds(updatesInterval);
            }
        }

        [ContextMenu("Test API")]
        void GetDataAndUpdate()
        {
            Debug.Log("Links. Updating...");
            GetDataFromAPI((rawJson)=> {
                Debug.Log(rawJson);
                string wrapped_json = WrapJSON(rawJson);
                OnUpdateJSON(wrapped_json);
            });
        }

        [ContextMenu("Mock Test")]
        void TestWithMockJson()
        {
            string wrapped_json = WrapJSON(mockJSON.text);
            OnUpdateJSON(wrapped_json);
        }
        #endregion
        /// <summary>
        /// JsonUtility cannot parse a bare JSON array, so the response is nested under an items
        /// field. For example, [{...}] becomes {"items":[{...}]}, matching LinksDataModel.items.
        /// </summary>
        string WrapJSON(string rawJson)
        {
            var start = "{\"items\":";
            var end = "}";
            return start + rawJson + end;
        }
        void OnUpdateJSON(string json)
        {
            LinksDataModel model = null;
            try
            {
                model = JsonUtility.FromJson<LinksDataModel>(json);
                Debug.Log("JSON was parsed");
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            // A parse failure leaves model null and the UI untouched.
            if (model != null)
            {
                List<MachineProductionData> data = PrepareData(model);
                allMachinesUI.SetData(data);
                Debug.Log("Updated");
            }
        }

        List<MachineProductionData> PrepareData(LinksDataModel linksDataModel)
        {
            List<MachineProductionData> machines = new List<MachineProductionData>();
            foreach (var m in linksDataModel.items)
            {
                MachineProductionData machineData = new MachineProductionData()
                {
                    machine = m.machine,
                    data = new List<ProductionDataForUI>()
                };
                // One UI entry per section, in section order. The template chosen by key supplies
                // the look, while code and value come from the response.
                foreach (var s in m.sections)
                {
                    var template = dataTemplates.GetTemplate(s.key);
                    template.code = s.key;
                    template.value = s.value;
                    machineData.data.Add(template);
                }
                machines.Add(machineData);
            }

            return machines;
        }

        void GetDataFromAPI(Action<string> callback)
        {
            StartCoroutine(GettingDataFromAPI(callback));
        }
        IEnumerator GettingDataFromAPI(Action<string> callback)
        {
            UnityWebRequest www = UnityWebRequest.Get(apiUrl);
            
            
            yield return www.SendWebRequest();

            // The callback runs only when there is no error; the request is disposed in both
            // cases.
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
    }
}
