namespace BellaZo.MelnoFen.SettingsColumns.Properties {

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources {
		#region Klassenfunktionalität
		///<summary>
		///  Dies ist der eine verwendete ResourceManager.
		///</summary>
		private static global::System.Resources.ResourceManager resourceMan;
		///<summary>
		///  Überschreibt die aktuelle Threadeigenschaft 'CurrentUICulture' des aktuellen
		///  Threads für alle Ressourcennachschlagevorgänge, die diese stark
		///  typisierte Ressourcenklasse verwenden.
		///</summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		#endregion
		
		#region Konstruktormethoden
		internal Resources() {
		}
		#endregion
		
		#region Eigenschaften
		///<summary>
		///  Gibt den von dieser Klasse verwendeten zwischengespeicherten ResourceManager-Instanz zurück.
		///</summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.MelnoFen.SettingsColumns.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		///<summary>
		///  Überschreibt die aktuelle Threadeigenschaft 'CurrentUICulture' des aktuellen
		///  Threads für alle Ressourcennachschlagevorgänge, die diese stark
		///  typisierte Ressourcenklasse verwenden.
		///</summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
                return resourceCulture;
			}
			set {
                resourceCulture = value;
			}
		}
		#endregion
    }
}
