/*
 * Serializable data classes that describe analytics event parameters. AnalyticsEventParam holds a
 * name, requirement, group and a ValueProperty. ValueProperty yields a trimmed string, either from
 * stored text or by asking a TrackableField, which walks a dotted member path from a target object
 * by reflection. The list containers wrap parameters and trigger rules so Unity can serialize
 * them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityEngine.Analytics.Experimental.Tracker
{
    public static class AnalyticsEventTrackerSettings
    {
        /// <summary>
        /// Caps on parameter and trigger-rule counts, exposed as read-only statics.
        /// </summary>
        public static readonly int paramCountMax = 10;
        public static readonly int triggerRuleCountMax = 5;
    }

    [Serializable]
    public class AnalyticsEventParam
    {
        [SerializeField]
        private RequirementType m_RequirementType;
        [SerializeField]
        private string m_GroupID;
        [SerializeField]
        private string m_Name;
        [SerializeField]
        private ValueProperty m_Value;

        /// <summary>
        /// Stores only the name, while requirement type, group and value come from serialized data.
        /// </summary>
        public AnalyticsEventParam(string name = null, params Type[] validTypes)
        {
            m_Name = name;
        }

        public RequirementType requirementType
        {
            get { return m_RequirementType; }
        }

        public string groupID
        {
            get { return m_GroupID; }
        }

        public ValueProperty valueProperty
        {
            get { return m_Value; }
        }

        public string name
        {
            // Trimmed on each read, so surrounding spaces in the serialized name never reach
            // callers.
            get { return m_Name.Trim(); }
        }

        public object value
        {
            // Resolves through ValueProperty.propertyValue, so a dynamic value is read live on
            // each access.
            get { return m_Value.propertyValue; }
        }

        public enum RequirementType
        {
            None = 0,
            Required = 1,
            Optional = 2
        }
    }

    public class CustomEventPayload : StandardEventPayload
    {
    }

    [Serializable]
    public class AnalyticsEventParamListContainer
    {
        [SerializeField]
        private List<AnalyticsEventParam> m_Parameters = new List<AnalyticsEventParam>();

        public List<AnalyticsEventParam> parameters
        {
            get { return m_Parameters; }
            set { m_Parameters = value; }
        }
    }

    [Serializable]
    public abstract class TrackableProperty
    {
        /// <summary>
        /// Target object and dotted member path that TrackableField.GetValue walks from it.
        /// </summary>
        [SerializeField]
        protected UnityEngine.Object m_Target;
        [SerializeField]
        protected string m_Path;
    }

    [Serializable]
    public class TrackableField : TrackableProperty
    {
        [SerializeField]
        private string[] m_ValidTypeNames;
        [SerializeField]
        private string m_Type;
        [SerializeField]
        private string m_EnumType;

        /// <summary>
        /// Records each type's full name, so typeof(int) becomes System.Int32. With no types given,
        /// the name list stays unset.
        /// </summary>
        public TrackableField(params Type[] validTypes)
        {
            if (validTypes == null || validTypes.Length == 0)
            {
                return;
            }
            m_ValidTypeNames = new string[validTypes.Length];
            for (int i = 0; i < validTypes.Length; i++)
            {
                m_ValidTypeNames[i] = validTypes[i].ToString();
            }
        }

        /// <summary>
        /// Returns null without a target or path, and otherwise resolves each dot-separated member
        /// in turn, each time on the value found by the step before.
        /// </summary>
        public object GetValue()
        {
            if (m_Target == null || string.IsNullOrEmpty(m_Path))
            {
                return null;
            }
            object current = m_Target;
            foreach (string member in m_Path.Split('.'))
            {
                // GetProperty returns null for a name that is not a public property, so the next
                // call throws and the catch retries the name as a field. For path
                // transform.position.x, transform and position resolve as properties, and x, a
                // field of Vector3, resolves in the catch.
                try
                {
                    PropertyInfo property = current.GetType().GetProperty(member);
                    current = property.GetValue(current, null);
                }
                catch
                {
                    // If the name is neither a property nor a field, or an intermediate value is
                    // null, the exception thrown here leaves GetValue.
                    FieldInfo field = current.GetType().GetField(member);
                    current = field.GetValue(current);
                }
            }
            return current;
        }
    }

    [Serializable]
    public class ValueProperty
    {
        [SerializeField]
        private string m_ValueType;
        [SerializeField]
        private TrackableField m_Target;
        [SerializeField]
        private PropertyType m_PropertyType = PropertyType.Static;
        [SerializeField]
        private string m_Value = string.Empty;

        public string valueType
        {
            get { return m_ValueType; }
            set { m_ValueType = value; }
        }

        public string propertyValue
        {
            get
            {
                // Only Dynamic with a target reads the live value, while Static and Disabled both
                // return the stored text, trimmed.
                if (m_PropertyType == PropertyType.Dynamic && m_Target != null)
                {
                    object targetValue = m_Target.GetValue();
                    // A tracked int of 5 returns "5", and a null member gives null rather than an
                    // empty string.
                    return targetValue == null ? null : targetValue.ToString().Trim();
                }
                return m_Value == null ? null : m_Value.Trim();
            }
        }

        public TrackableField target
        {
            get { return m_Target; }
        }

        public bool IsValid()
        {
            switch (m_PropertyType)
            {
                case PropertyType.Static:
                    // An empty value is valid only for non-string types. For example,
                    // "System.Int32" with "" is valid and "System.String" with "" is not. An
                    // unresolved or missing type name yields null and so also counts as valid.
                    return !string.IsNullOrEmpty(m_Value) || Type.GetType(m_ValueType ?? string.Empty) != typeof(string);
                case PropertyType.Dynamic:
                    // Calls GetValue, so a path that fails to resolve throws here instead of
                    // returning false.
                    return m_Target != null && m_Target.GetValue() != null;
                default:
                    // Disabled, and any other value, is never valid.
                    return false;
            }
        }

        public enum PropertyType
        {
            Disabled = 0,
            Static = 1,
            Dynamic = 2
        }
    }

    [Serializable]
    public class TriggerListContainer
    {
        [SerializeField]
        private List<TriggerRule> m_Rules = new List<TriggerRule>();

        /// <summary>
        /// Internal, so only code in this assembly reaches the rule list.
        /// </summary>
        internal List<TriggerRule> rules
        {
            get { return m_Rules; }
            set { m_Rules = value; }
        }
    }

    [Serializable]
    public class TrackableTrigger
    {
        [SerializeField]
        private GameObject m_Target;
        [SerializeField]
        private string m_MethodPath;
    }

    public class TriggerMethod
    {
    }
}
