using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using Lanretor.Util;

namespace Lanretor.Data
{
	/// <summary>
	/// Keeps the save data of numbered slots, each in its own file under the device's storage. The
	/// data's type is named in the inspector; a slot with no file yet starts as a fresh instance.
	/// Serialization follows [Serializable], [NonSerialized], [OptionalField] and the serialization
	/// callbacks.
	/// </summary>
	public class DataManager : BaseBehaviour
	{
		/// <summary>
		/// The save data's type, by name (for example "PlayerData").
		/// </summary>
		public string saveDataType;

		private readonly Dictionary<int, object> _saveData = new Dictionary<int, object>();

		/// <summary>
		/// The slot's data, or null until it is loaded.
		/// </summary>
		public object GetSaveData(int slot)
		{
			object data;
			_saveData.TryGetValue(slot, out data);
			return data;
		}

		/// <summary>
		/// Reads the slot's file, or makes fresh data when there is none.
		/// </summary>
		public void LoadSaveData(int slot)
		{
			Type type = Type.GetType(saveDataType, true);
			string path = SlotPath(slot);
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
				{
					_saveData[slot] = new DataContractSerializer(type).ReadObject(stream);
				}
				Print("Loaded slot " + slot + " from " + path);
			}
			else
			{
				_saveData[slot] = Activator.CreateInstance(type);
				Print("No save in slot " + slot + ": new " + type.Name);
			}
		}

		/// <summary>
		/// Writes every loaded slot to its file, then calls back. A quiet save does not log.
		/// </summary>
		public void SaveData(bool log, Action callback)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			foreach (KeyValuePair<int, object> slot in _saveData)
			{
				string path = SlotPath(slot.Key);
				using (FileStream stream = File.Create(path))
				{
					new DataContractSerializer(slot.Value.GetType()).WriteObject(stream, slot.Value);
				}
				if (log)
				{
					Print("Saved slot " + slot.Key + " to " + path);
				}
			}
			if (callback != null)
			{
				callback();
			}
		}

		private static string SlotPath(int slot)
		{
			return Path.Combine(Application.persistentDataPath, "save" + slot + ".dat");
		}
	}
}
