namespace ZendaRa.StrategyGameKit
{		
		public static class DamageTypeExtension {			
				/// <summary>
				/// Returns the enum member's name, the same as ToString.
				/// </summary>
				public static string AsString(this DamageType type) { 
						return type.ToString(); 
				}			
		}
}
