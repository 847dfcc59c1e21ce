// Stand-in for the two Unity Analytics types that AnalyticsEventTracker.cs builds on and calls no
// member of: the payload base class and the trigger rule of TriggerListContainer's list.
using System;

namespace UnityEngine.Analytics.Experimental.Tracker
{
    public class StandardEventPayload
    {
    }

    [Serializable]
    public class TriggerRule
    {
    }
}
