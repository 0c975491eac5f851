// Stand-in for DryIoc.Microsoft.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;

namespace DryIoc.Microsoft.DependencyInjection;

/// <summary>Scopes whose service provider resolves through <paramref name="resolver"/>.</summary>
public sealed class DryIocServiceScopeFactory(IResolverContext resolver) : IServiceScopeFactory
{
    /// <summary>
    /// Opens no new scope, unlike DryIoc, so Dispose releases no resolved services.
    /// </summary>
    public IServiceScope CreateScope() => new ServiceScope(resolver);

    private sealed class ServiceScope(IResolverContext resolver) : IServiceScope, IServiceProvider
    {
        private bool _disposed;

        public IServiceProvider ServiceProvider => this;

        public object? GetService(Type serviceType)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            return resolver.Resolve(serviceType, null, false);
        }

        public void Dispose() => _disposed = true;
    }
}
