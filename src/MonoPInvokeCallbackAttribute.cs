/*
 * An attribute whose constructor takes a Type and stores nothing, so code marked with it carries
 * only the marker.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
