/*
 * At module load, registers two lookups with CsWinRT's ComWrappers support. The first maps a small
 * set of managed types to the COM interface entries (IID plus vtable) they expose, and the second
 * maps the same types to a WinRT runtime class name. Both match on the exact Type.ToString text
 * and return null for any other type. The two lookups list the same five type names and must stay
 * in step: adding a type to one without the other leaves it with entries but no class name, or the
 * reverse.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using ABI.System.Collections.Generic;
using WinRT;
using WinRT.Interop;
using IServiceProvider = System.IServiceProvider;

namespace WinRT.JukeDoX4GenericHelpers
{
    /// <summary>
    /// Global module initializer to prepare all vtable lookups.
    /// </summary>
    internal static class GlobalVtableLookup
    {
        // we need to idenitify our runtime classes
        [ModuleInitializer]
        internal static unsafe void InitializeGlobalVtableLookup()
        {
            // A module initializer runs before any other code in this assembly touches the module,
            // so both lookups are in place before the first object is wrapped.
            ComWrappersSupport.RegisterTypeComInterfaceEntriesLookup(LookupVtableEntries);
            ComWrappersSupport.RegisterTypeRuntimeClassNameLookup(LookupRuntimeClassName);
        }

        private static global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] LookupVtableEntries(Type type)
        {
            // ToString gives the closed generic form, e.g. ReadOnlyReactivePropertySlim<string>
            // becomes "Reactive.Bindings.ReadOnlyReactivePropertySlim`1[System.String]"; the same
            // class closed over System.Int32 matches none of the branches below.
            var fullName = type.ToString();
            // Ordinal comparison requires an exact, case-sensitive match of namespace, arity
            // marker and generic argument.
            if (fullName.Equals("Reactive.Bindings.ReadOnlyReactivePropertySlim`1[System.String]", global::System.StringComparison.Ordinal))
            {
                return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry []
                {
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,
                        Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr
                    }
,
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.IDisposableMethods.IID,
                        Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr
                    }

                };
            }
            // FlowDocument gets a single entry, for IServiceProvider only.
            if (fullName.Equals("System.Windows.Documents.FlowDocument", global::System.StringComparison.Ordinal))
            {
                return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry []
                {
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.IServiceProviderMethods.IID,
                        Vtable = global::ABI.System.IServiceProviderMethods.AbiToProjectionVftablePtr
                    }

                };
            }
            if (fullName.Equals("Reactive.Bindings.ReadOnlyReactivePropertySlim`1[System.Boolean]", global::System.StringComparison.Ordinal))
            {
                return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry []
                {
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,
                        Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr
                    }
,
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.IDisposableMethods.IID,
                        Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr
                    }

                };
            }
            // The writable boolean property adds INotifyDataErrorInfo, so it has three entries
            // where the read-only variants have two.
            if (fullName.Equals("Reactive.Bindings.ReactivePropertySlim`1[System.Boolean]", global::System.StringComparison.Ordinal))
            {
                return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry []
                {
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,
                        Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr
                    }
,
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.IDisposableMethods.IID,
                        Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr
                    }
,
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.ComponentModel.INotifyDataErrorInfoMethods.IID,
                        Vtable = global::ABI.System.ComponentModel.INotifyDataErrorInfoMethods.AbiToProjectionVftablePtr
                    }

                };
            }
            // MenuItemSource exposes only IDisposable.
            if (fullName.Equals("Cydevex.Extensions.WPF.Menus.MenuItemSource", global::System.StringComparison.Ordinal))
            {
                return new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry []
                {
                    new global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry
                    {
                        IID = global::ABI.System.IDisposableMethods.IID,
                        Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr
                    }

                };
            }
            // Null leaves types not listed above without entries from this lookup.
            return null;
        }

        /// <summary>
        /// Each returned name is the WinRT name of the first interface in that type's entry list
        /// above: INotifyPropertyChanged for the reactive properties, IXamlServiceProvider for the
        /// IServiceProvider entry, and IClosable for the IDisposable-only MenuItemSource.
        /// </summary>
        private static string LookupRuntimeClassName(Type type)
        {
            var fullName = type.ToString();
            if (fullName.Equals("Reactive.Bindings.ReadOnlyReactivePropertySlim`1[System.String]", global::System.StringComparison.Ordinal)) 
            {
                return "Microsoft.UI.Xaml.Data.INotifyPropertyChanged";
            }
            if (fullName.Equals("System.Windows.Documents.FlowDocument", global::System.StringComparison.Ordinal)) 
            {
                return "Microsoft.UI.Xaml.IXamlServiceProvider";
            }
            if (fullName.Equals("Reactive.Bindings.ReadOnlyReactivePropertySlim`1[System.Boolean]", global::System.StringComparison.Ordinal)) 
            {
                return "Microsoft.UI.Xaml.Data.INotifyPropertyChanged";
            }
            if (fullName.Equals("Reactive.Bindings.ReactivePropertySlim`1[System.Boolean]", global::System.StringComparison.Ordinal)) 
            {
                return "Microsoft.UI.Xaml.Data.INotifyPropertyChanged";
            }
            // Matches the single IDisposable entry that LookupVtableEntries gives this type.
            if (fullName.Equals("Cydevex.Extensions.WPF.Menus.MenuItemSource", global::System.StringComparison.Ordinal)) 
            {
                return "Windows.Foundation.IClosable";
            }


            // As in LookupVtableEntries, any unlisted type gets null.
            return null;
        }
    }
}
