/*
 * Chooses the current product, defaulting to Book2 when none is set, and builds the matching Save;
 * level loads are passed on to Loader.
 */
using System;

namespace Braveland.GameData
{
	public enum ProductId
	{
		Book2 = 1,
	}

	public static class ProductsManager
	{
		public static int CurrentProductId
		{
			get;
			set;
		}

		public static void Initialize()
		{
			if(CurrentProductId == 0)
				CurrentProductId = (int)ProductId.Book2;
		}

		public static void LoadLevel(string name)
		{
			Loader.LoadLevel(name);
		}

		internal static Save CreateSave()
		{
			Initialize();
			if(CurrentProductId == (int)ProductId.Book2)
				return new Save("book2", new Book2.GameData.Player(5, 3));
			// Only Book2 has a Save to build; any other id throws.
			throw new NotSupportedException("Unknown product " + CurrentProductId);
		}
	}
}
