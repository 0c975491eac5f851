using Reactive.Bindings;

namespace Cydevex.Extensions.Authentication;

/// <summary>Gives the product grade (edition) the user is entitled to.</summary>
public interface IProductGradeProvider<TGrade>
{
    IReadOnlyReactiveProperty<TGrade> ProductGrade { get; }
}
