/*
 * Holds the game's single current save: a Player plus Progress, meaning difficulty and completed
 * tutorials. It converts to and from a JSON object and is stored in a SaveManager slot whose name
 * comes from the data id and the current slot number. Current builds the save lazily and loads
 * stored data into it once; Store writes it back.
 */
using System.Collections.Generic;

using LitJson;

namespace Braveland.GameData
{
	public class Progress
	{
		public readonly HashSet<string> completedTutorials = new HashSet<string>();
		public int difficulty;

		public void InitializeDifficulty(int difficulty)
		{
			this.difficulty = difficulty;
		}
	}

	public class Save
	{
		static Save current;

		/// <summary>
		/// Made on first use for the current product, with the stored data of the current slot, or
		/// a new game when none is stored.
		/// </summary>
		public static Save Current
		{
			get
			{
				if(current == null)
				{
					current = ProductsManager.CreateSave();
					// Stored data is loaded only on the first get; later gets return the same
					// object without reading again.
					current.FromElementary(SaveManager.current.Load(current.SlotName));
				}
				return current;
			}
		}

		public string DataId
		{
			get;
			private set;
		}

		public Player Player
		{
			get;
			private set;
		}

		public Progress Progress
		{
			get;
			private set;
		}

		string SlotName
		{
			// The slot number is read on each use, so changing SaveManager's current slot changes
			// where Store writes.
			get { return SaveManager.MakeSlotName(DataId, SaveManager.current.currentSlot); }
		}

		internal Save(string dataId, Player player)
		{
			DataId = dataId;
			Player = player;
			Progress = new Progress();
		}

		public void Store()
		{
			SaveManager.current.Save(SlotName, ToElementary());
		}

		public JObject ToElementary()
		{
			JObject data = new JObject();
			data["player"] = Player.ToElementary();
			data["difficulty"] = Progress.difficulty;
			JArray tutorials = new JArray(Progress.completedTutorials.Count);
			foreach(string tutorial in Progress.completedTutorials)
				tutorials.Add(tutorial);
			data["completedTutorials"] = tutorials;
			return data;
		}

		/// <summary>
		/// Null data starts a new game.
		/// </summary>
		public void FromElementary(JObject data)
		{
			Player.FromElementary(data.Object("player"));
			Progress.difficulty = data.Int("difficulty");
			// The set is cleared first, so loaded tutorials replace earlier ones instead of
			// merging with them.
			Progress.completedTutorials.Clear();
			JArray tutorials = data.Array("completedTutorials");
			for(int i=0;tutorials!=null && i<tutorials.Count;i++)
				Progress.completedTutorials.Add(tutorials.String(i));
		}
	}
}
