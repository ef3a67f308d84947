/*
 * Checks that Providers.InstantiateProviders builds a provider for each settings entry,
 * initialises it with that entry's parameters and adds it to the given collection, while a null
 * collection or an unloadable type name raises an exception.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	/// <summary>
	/// An empty subclass is enough, since ProviderBase.Initialize itself sets the name and
	/// description.
	/// </summary>
	public class GreetingProvider : ProviderBase { }

	public class ProvidersTests {
		private static ProviderSettingsCollection Settings(string typeName) {
			ProviderSettings settings = new ProviderSettings("hello", typeName);
			settings.Parameters["description"] = "Says hello";
			return new ProviderSettingsCollection { settings };
		}

		[Fact]
		public void CreatesAndInitializesEachConfiguredProvider() {
			ProviderCollection providers = new ProviderCollection();
			Providers.InstantiateProviders(Settings(typeof(GreetingProvider).FullName), providers, typeof(GreetingProvider));
			Assert.IsType<GreetingProvider>(providers["hello"]);
			Assert.Equal("Says hello", providers["hello"].Description);
		}

		[Fact]
		public void RefusesAMissingCollectionOrAnUnknownType() {
			Assert.Throws<ArgumentNullException>(() => Providers.InstantiateProviders(Settings(typeof(GreetingProvider).FullName), null, typeof(GreetingProvider)));
			Assert.Throws<TypeLoadException>(() => Providers.InstantiateProviders(Settings("NoSuchProvider"), new ProviderCollection(), typeof(GreetingProvider)));
		}
	}
}
