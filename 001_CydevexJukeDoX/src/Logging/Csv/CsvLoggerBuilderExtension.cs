/*
 * Registers a CSV logging provider for one file with the host's dependency injection. It binds
 * ZLoggerOptions to the logging configuration section for CsvLoggerProvider.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Configuration;
using Microsoft.Extensions.Options;
using ZLogger;

namespace Cydevex.JukeDoX.Logging.Csv;

public static class CsvLoggerBuilderExtension
{
    /// <summary>
    /// Add CSV output.
    /// </summary>
    public static ILoggingBuilder AddCsv(this ILoggingBuilder builder, string fileName, string? optionName = null)
    {
        builder.AddConfiguration();

        builder.Services.Add(ServiceDescriptor.Singleton<ILoggerProvider, CsvLoggerProvider>(
            x => new CsvLoggerProvider(fileName, optionName, x.GetRequiredService<IOptionsMonitor<ZLoggerOptions>>())
            ));

        // Binding targets the unnamed ZLoggerOptions, which is what the provider reads when
        // optionName is null.
        LoggerProviderOptions.RegisterProviderOptions<ZLoggerOptions, CsvLoggerProvider>(builder.Services);

        return builder;
    }
}
