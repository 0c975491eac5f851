/*
 * Runs DisposableGenerator on three classes and checks that it adds only what each lacks. Bare
 * gets the CompositeDisposable field and Dispose, Declared, which has both, gets nothing, and
 * FieldOnly gets Dispose alone. Compiling the result, which GeneratorHost asserts, proves no
 * duplicate member was added; the loaded types show the generated Dispose releases the bag.
 */
using System.Reactive.Disposables;
using System.Reflection;
using Cydevex.SourceGenerators.Disposable;
using Xunit;

namespace JukeDoX4.Tests.Generators;

public class DisposableGeneratorTests
{
    /// <summary>
    /// The attribute is declared in the source itself; without an argument the field is named _d.
    /// </summary>
    const string Source = """
        namespace Cydevex.SourceGenerators.Disposable { sealed class DisposableAttribute(string fieldName = "_d") : System.Attribute; }
        namespace App
        {
            using System.Reactive.Disposables;
            using Cydevex.SourceGenerators.Disposable;

            [Disposable]
            public sealed partial class Bare { public CompositeDisposable Bag => _d; }

            // Declares both, like LogViewModel: a generated duplicate would not compile.
            [Disposable("_bag")]
            public sealed class Declared : System.IDisposable
            {
                readonly CompositeDisposable _bag = new();
                public void Dispose() => _bag.Dispose();
            }

            // Declares the field only, like FastSettingViewModel.
            [Disposable]
            public sealed partial class FieldOnly { readonly CompositeDisposable _d = new(); public bool Disposed => _d.IsDisposed; }
        }
        """;

    [Fact]
    public void AddsOnlyTheMissingFieldAndDispose()
    {
        var assembly = GeneratorHost.Run(new DisposableGenerator(), Source);

        dynamic bare = Activator.CreateInstance(assembly.GetType("App.Bare")!)!;
        var field = assembly.GetType("App.Bare")!.GetField("_d", BindingFlags.NonPublic | BindingFlags.Instance)!;
        // The generated field is marked to be ignored by data-contract serialization.
        Assert.NotNull(field.GetCustomAttribute<System.Runtime.Serialization.IgnoreDataMemberAttribute>());
        // Bag exposes the generated _d; disposing through IDisposable, which the generator must
        // add to Bare, must dispose it.
        CompositeDisposable bag = bare.Bag;
        ((IDisposable)bare).Dispose();
        Assert.True(bag.IsDisposed);

        dynamic fieldOnly = Activator.CreateInstance(assembly.GetType("App.FieldOnly")!)!;
        ((IDisposable)fieldOnly).Dispose();
        Assert.True((bool)fieldOnly.Disposed);
    }
}
