/*
 * Turns this object's transform and modelName into JSON. The JSON is saved to and loaded from a
 * per-model file in a folder under the persistent data path. FieraMarkerExperience also sends it
 * to a server.
 */
using UnityEngine;
using System.IO;

public class ModelTransformSaver : MonoBehaviour
{
    public string modelName = "Model 0";
    private readonly string folder = "Saved Transforms";

    private string ModelPath
    {
        get {
            return Path.Combine(Application.persistentDataPath, folder);
        }
    }
    private string ModelFullPath
    {
        get
        {
            // One file per model name, e.g. "Model 0.json"; objects with the same modelName share
            // a file.
            return Path.Combine(ModelPath, modelName + ".json");
        }
    }

    public string JSON
    {
        get
        {
            ModelDataContract contract = new ModelDataContract();
            contract.marker_id = modelName;
            contract.transform = transform;
            return JsonUtility.ToJson(contract);
        }
    }


    [ContextMenu("SaveTransformToFile()")]
    public void SaveTransformToFile()
    {
        // The folder is created on first save; WriteAllText overwrites an existing file.
        if (!Directory.Exists(ModelPath))
        {
            Directory.CreateDirectory(ModelPath);
        }


       File.WriteAllText(ModelFullPath, JSON);

    }

    [ContextMenu("LoadTransformFromFile()")]
    public void LoadTransformFromFile()
    {
        

        // A missing file is logged and leaves the transform unchanged.
        if (!File.Exists(ModelFullPath))
        {
            Debug.LogError("No file exists at path: " + ModelFullPath);
            return;
        }

        // Read and parse errors are logged instead of thrown, so the transform keeps its current
        // values.
        try
        {
            string saveFileToLoad = File.ReadAllText(ModelFullPath);
            ModelDataContract loadedContract = JsonUtility.FromJson<ModelDataContract>(saveFileToLoad);
            transform.SetTransform(loadedContract.transform);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }

    }
}
