/*
 * Builds provider instances from configuration. For each setting it finds the named type in the
 * assembly that declares providerType, creates it with its parameterless constructor, initializes
 * it with the setting's name and parameters, and adds it to the given collection.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Reflection;

namespace LorvoRia.Utilities {
	public static class Providers {
		public static void InstantiateProviders(ProviderSettingsCollection configProviders, ProviderCollection providers, Type providerType) {
			if (providers == null) {
				throw new ArgumentNullException("providers", "providers must be initialized so that the instantiated providers may be added to it.");
			}
			foreach(ProviderSettings pvSettings in configProviders) {
				// Passing true makes GetType throw rather than return null when the name is not
				// found.
				Type pvType = Assembly.GetAssembly(providerType).GetType(pvSettings.Type, true);
				ConstructorInfo pvConstructor = pvType.GetConstructor(Type.EmptyTypes);
				ProviderBase pv = pvConstructor.Invoke(null) as ProviderBase;
				pv.Initialize(pvSettings.Name, pvSettings.Parameters);
				providers.Add(pv);
			}
		}
	}
}
