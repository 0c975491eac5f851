/*
 * Marks a class or struct, once and not inherited, with a record type plus a property name
 * ("CurrentValue"), a member prefix ("Internal") and a flag (false), each defaulting as shown.
 */
using System;

namespace Cydevex.SourceGenerators.Options;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
sealed class RecordObservableMemberAttribute : Attribute
{
    /// <summary>
    /// Only the record type is required, and it is stored without a check, so null is accepted.
    /// </summary>
    public RecordObservableMemberAttribute(Type recordType, string recordProperty = "CurrentValue", string generateMemberPrefix = "Internal", bool generateRecordProperty = false)
    {
        RecordType = recordType;
        RecordProperty = recordProperty;
        GenerateMemberPrefix = generateMemberPrefix;
        GenerateRecordProperty = generateRecordProperty;
    }

    public Type RecordType { get; }
    public string RecordProperty { get; }
    public string GenerateMemberPrefix { get; }
    public bool GenerateRecordProperty { get; }
}
