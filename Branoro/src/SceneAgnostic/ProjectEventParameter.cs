/*
 * Variable assets passed as event parameters. ProjectEventParameter is an empty base type, so one
 * parameter slot can take any of them. Each subclass stores one serialized value, exposes it
 * through Value and converts implicitly to its raw type, so an asset can stand where a bool,
 * float, int, string or string list is expected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SceneAgnostic
{

    public class ProjectEventParameter: ScriptableObject
    {
    }

    [CreateAssetMenu(fileName = "Boolean Variable", menuName = "SceneAgnostic/Var/Boolean Variable")]
    public class BooleanVariable: ProjectEventParameter
    {
        [SerializeField] private bool value;

        public bool Value
        {
            get => value;
            set => this.value = value;
        }

        /// <summary>
        /// Converting a null BooleanVariable throws NullReferenceException because it reads Value;
        /// the same holds for the other conversions here.
        /// </summary>
        public static implicit operator bool(BooleanVariable b)
        {
            return b.Value;
        }
    }

    [CreateAssetMenu(fileName = "Float Variable", menuName = "SceneAgnostic/Var/Float Variable")]
    public class FloatVariable: ProjectEventParameter
    {
        [SerializeField] private float value;

        public float Value
        {
            get => value;
            set => this.value = value;
        }

        public static implicit operator float(FloatVariable f)
        {
            return f.Value;
        }
    }

    [CreateAssetMenu(fileName = "Integer Variable", menuName = "SceneAgnostic/Var/Integer Variable")]
    public class IntegerVariable: ProjectEventParameter
    {
        [SerializeField] private int value;

        public int Value
        {
            get => value;
            set => this.value = value;
        }

        public static implicit operator int(IntegerVariable i)
        {
            return i.Value;
        }
    }

    [CreateAssetMenu(fileName = "Strings List", menuName = "SceneAgnostic/Var/String List")]
    public class ListOfStringVariables: ProjectEventParameter
    {
        public List<string> list;

        /// <summary>
        /// Returns the asset's own list, not a copy, so changes to it change the asset.
        /// </summary>
        public static implicit operator List<string>(ListOfStringVariables listOfStringVariables)
        {
            return listOfStringVariables.list;
        }
    }

    [CreateAssetMenu(fileName = "String Variable", menuName = "SceneAgnostic/Var/String Variable")]
    public class StringVariable: ProjectEventParameter
    {
        [SerializeField] private string value = string.Empty;

        public string Value
        {
            get => value;
            set => this.value = value;
        }

        public static implicit operator string(StringVariable s)
        {
            return s.Value;
        }

        /// <summary>
        /// Returns the raw value, so logging the asset prints the string itself.
        /// </summary>
        public override string ToString()
        {
            return value;
        }
    } 
}
