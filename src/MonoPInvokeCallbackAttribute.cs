/*
 * Marker attribute that takes a type argument; its constructor stores nothing.
 */
using System;
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
