/*
 * Base for analytics events; each subclass sets Name in its constructor.
 */
using UnityEngine;

public abstract class AnalyticEvent
{
    public string Name { get; protected set; }

    protected AnalyticEvent() { }

}
