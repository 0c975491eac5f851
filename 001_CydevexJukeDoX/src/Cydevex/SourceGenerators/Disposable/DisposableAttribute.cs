/*
 * Attribute usable once on a class or struct, not inherited, that carries a field name defaulting
 * to "_d".
 */
using System;

namespace Cydevex.SourceGenerators.Disposable;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
sealed class DisposableAttribute : Attribute
{
    public DisposableAttribute(string fieldName = "_d")
    {
        FieldName = fieldName;
    }

    public string FieldName { get; }
}
