using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.IO;
using talnenia.Common;
using talnenia.EntitlementDefinitions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace talnenia.Controller
{
	public class Products : List<Product>
	{
		/// <summary>
		/// Lower rank means a better licence state; CompareTo throws KeyNotFoundException for any
		/// state missing from this table.
		/// </summary>
		static Dictionary<LicenseState, int> stateSorter = new Dictionary<LicenseState, int> {
			{ LicenseState.Active, 0 },
			{ LicenseState.Trial, 1 },
			{ LicenseState.Freemium, 2 },
			{ LicenseState.Expired, 3 },
			{ LicenseState.ExpiredTrial, 4 },
			{ LicenseState.NoKey, 5 }
		};
		public static int CompareTo(LicenseState x, LicenseState y)
		{
			return stateSorter[x].CompareTo(stateSorter[y]);
		}

		internal Products()
		{

		}

		internal Products(string regPath, bool initOnline)
		{
			using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			{
				using (RegistryKey subkey = key.OpenSubKey(ApplicationConstants.EntitlementRootPath, false))
				{
					// first, get from registry
					try
					{
						// Any failure here (missing key, wrong entropy, corrupt data) is
						// swallowed, so an unreadable registry copy simply falls through to the
						// online and bundled sources.
						var productsFromRegistryEncoded = (byte[])subkey.GetValue(null);
						var productsFromRegistry = StringCompressor.DecompressByteArray(ProtectedData.Unprotect(productsFromRegistryEncoded, EntitlementController.AdditionalEntropy, DataProtectionScope.LocalMachine));

						// Initialize from the registry
						foreach (var p in JArray.Parse(productsFromRegistry))
						{
							Add(new Product(p as JObject));
						}
					}
					catch
					{
					}
				}
			}

			// second, attempt online
			if (this.Count() == 0 && initOnline)
			{
				try
				{
					JObject info = EntitlementController.InitLicenseOnline();
					// Online mode adds a single product built from the whole response, and only
					// when Code is 0; a missing Code throws and is swallowed, leaving
					// the list empty for the bundled fallback.
					if (info["Code"].Value<int>() == 0)
					{
						Add(new Product(info));
					}
				}
				catch (Exception)
				{
				}
			}

			// third, fallback to cache bundled in the installer
			if (this.Count() == 0)
			{
				// The bundled copy is used only when both earlier sources produced nothing; an
				// empty resource leaves the list empty.
				byte[] fallbackBytes = SMCommon.Properties.Resources.AppDB;
				if (fallbackBytes.Length > 0)
				{
					using (MemoryStream ms = new MemoryStream())
					{
						ms.Write(fallbackBytes, 0, fallbackBytes.Length);
						ms.Position = 0;

						using (MemoryStream unzippedMs = new MemoryStream())
						{
							using (System.IO.Compression.GZipStream unzippedStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
							{
								unzippedStream.CopyTo(unzippedMs);
							}

							// Rewind after the copy, or the reader would start at the end and read
							// nothing.
							unzippedMs.Position = 0;
							using (StreamReader sr = new StreamReader(unzippedMs))
							{
								var products = JObject.Parse(sr.ReadToEnd());
								// Each bundled entry is added on its own, so one malformed product
								// is skipped without dropping the rest.
								var productsArray = (JArray)products["result"];
								foreach (dynamic product in productsArray)
								{
									try
									{
										Product p = new Product(product);
										Add(p);
									}
									catch
									{
										// Attempt to initialize from each of the fallback values.
										//  if any fail to initialize skip adding it.
									}
								}
							}
						}
					}
				}
			}
		}

		internal Products(JArray products) {
			foreach (dynamic p in products)
			{
				try
				{
					Add(new Product(p));
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Gets the product by app id.
		/// </summary>
		/// <returns>The product by app identifier.</returns>
		/// <param name="AppID">App identifier.</param>
		internal Product GetProduct(string AppID)
		{
			// Match ignores case, and the first match wins when ids repeat.
			return Find(s => s.ApplicationId.Equals(AppID, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Gets the product for component.
		/// </summary>
		/// <returns>The product for component.</returns>
		/// <param name="component">Component.</param>
		internal Product GetProductForComponent(ApplicationConstants.ComponentType component)
		{
			// The component is not consulted; this returns the first product, or null when the
			// list is empty.
			return this.FirstOrDefault();
		}

		internal void UpdateRegistry()
		{
			foreach (var p in this)
			{
			}
		}
	}
}
