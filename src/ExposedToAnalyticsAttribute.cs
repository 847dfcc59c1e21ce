/*
 * Empty marker attribute for methods, not passed on to overriding methods.
 */
using System;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
public class ExposedToAnalyticsAttribute : Attribute
{
}
