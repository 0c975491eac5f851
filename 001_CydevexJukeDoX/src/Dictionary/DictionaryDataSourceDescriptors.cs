using Cydevex.Extensions.DataStore;

namespace Cydevex.JukeDoX.Dictionary;

/// <summary>音声合成辞書のデータの取得元</summary>
public sealed record VoiceDictionaryDataSourceDescriptor(IDataStoreProvider DataStoreProvider);

/// <summary>翻訳辞書のデータの取得元</summary>
public sealed record TranslationDictionaryDataSourceDescriptor(IDataStoreProvider DataStoreProvider);
