/*
 * Logs event parameters: a StringVariable's value, each string of a ListOfStringVariables, or a
 * fixed line for events without parameters.
 */
using UnityEngine;

namespace SceneAgnostic
{
    public class ProjectEventDebugger : MonoBehaviour
    {
        public void DebugEvent(ProjectEventParameter p)
        {
            // Other parameter types, such as BooleanVariable, log nothing.
            if (p is StringVariable)
            {
                StringVariable s = p as StringVariable;
                Debug.Log(s.Value);
            }

            if (p is ListOfStringVariables)
            {
                ListOfStringVariables list = p as ListOfStringVariables;
                foreach (var item in list.list)
                {
                    Debug.Log(item);
                }
            }
        }

        public void DebugEvent()
        {
            Debug.Log("event without params");
        }
    }
}
