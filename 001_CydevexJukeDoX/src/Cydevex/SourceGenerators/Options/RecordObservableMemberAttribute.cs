/*
 * Attribute usable once on a class or struct, not inherited, that stores a record type together
 * with a property name, a member prefix and a flag, each kept unchanged.
 */
using System;

namespace Cydevex.SourceGenerators.Options;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
sealed class RecordObservableMemberAttribute : Attribute
{
    /// <summary>
    /// Only recordType is required; the others default to "CurrentValue", "Internal" and false.
    /// </summary>
    public RecordObservableMemberAttribute(Type recordType, string recordProperty = "CurrentValue", string generateMemberPrefix = "Internal", bool generateRecordProperty = false)
    {
        RecordType = recordType;
        RecordProperty = recordProperty;
        GenerateMemberPrefix = generateMemberPrefix;
        GenerateRecordProperty = generateRecordProperty;
    }

    /// <summary>オプションレコードの型</summary>
    public Type RecordType { get; }

    public string RecordProperty { get; }
    
    public string GenerateMemberPrefix { get; }

    public bool GenerateRecordProperty { get; }
}
