/*
 * Runs RecordObservableMemberGenerator on an owner of the Option record and checks the generated
 * properties. Setting one replaces CurrentValue with a new record, raising PropertyChanging before
 * the change and PropertyChanged after it, and raises nothing when the value is unchanged. The
 * attribute and model are declared in the sources, and the owner mixes a partial property, an
 * undeclared one and a hand-written one.
 */
using System.ComponentModel;
using Cydevex.SourceGenerators.Options;
using Xunit;

namespace JukeDoX4.Tests.Generators;

public class RecordObservableMemberGeneratorTests
{
    /// <summary>
    /// By default the record is read through CurrentValue and generated helpers are prefixed
    /// Internal.
    /// </summary>
    const string Attribute = """
        namespace Cydevex.SourceGenerators.Options;
        sealed class RecordObservableMemberAttribute(System.Type recordType, string recordProperty = "CurrentValue",
            string generateMemberPrefix = "Internal", bool generateRecordProperty = false) : System.Attribute;
        """;

    const string Model = """
        using System.ComponentModel;
        namespace App.Model;

        public abstract class OwnerBase<T> : INotifyPropertyChanging, INotifyPropertyChanged where T : class, new()
        {
            public T CurrentValue { get; protected set; } = new();
            public event PropertyChangingEventHandler? PropertyChanging;
            public event PropertyChangedEventHandler? PropertyChanged;
            protected void OnPropertyChanging(PropertyChangingEventArgs e) => PropertyChanging?.Invoke(this, e);
            protected void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);
        }

        public sealed record Option
        {
            public const string Key = "Option";
            public int Size { get; init; } = 1;
            public string? Name { get; init; }
            public bool Flag { get; init; }
            public int Twice => Size * 2;
        }
        """;

    // Size: partial declaration; Name: undeclared; Flag: hand-written (a generated duplicate would not compile).
    const string Owner = """
        namespace App;

        [Cydevex.SourceGenerators.Options.RecordObservableMember(typeof(App.Model.Option))]
        public sealed partial class Owner : App.Model.OwnerBase<App.Model.Option>
        {
            public partial int Size { get; set; }
            public bool Flag => InternalCurrentValue.Flag;
        }
        """;

    [Fact]
    public void GeneratedPropertiesReplaceTheRecordAndNotify()
    {
        // Owner uses Name and InternalCurrentValue without declaring them, so the generator must
        // supply both for this to compile.
        var assembly = GeneratorHost.Run(new RecordObservableMemberGenerator(), Attribute, Model, Owner);
        dynamic owner = Activator.CreateInstance(assembly.GetType("App.Owner")!)!;
        // The handlers log each event's property name with Size at that moment, showing whether
        // the record was already replaced.
        var events = new List<string>();
        ((INotifyPropertyChanging)owner).PropertyChanging += (_, e) => events.Add($"{e.PropertyName}? {owner.Size}");
        ((INotifyPropertyChanged)owner).PropertyChanged += (_, e) => events.Add($"{e.PropertyName}! {owner.Size}");
        var before = owner.CurrentValue;

        owner.Size = 5;
        // Setting the same value again adds no events.
        owner.Size = 5;
        Assert.Equal(["Size? 1", "Size! 5"], events);
        // The earlier record still holds 1, so the set replaced the record rather than changing
        // it.
        Assert.Equal(1, (int)before.Size);
        Assert.Equal(5, (int)owner.CurrentValue.Size);

        owner.Name = "x";
        owner.Name = "x";
        Assert.Equal(["Size? 1", "Size! 5", "Name? 5", "Name! 5"], events);
        Assert.Equal("x", (string)owner.CurrentValue.Name);
    }
}
