using System;

namespace Lanretor.Util
{
	/// <summary>
	/// An int kept masked in memory, so a memory scanner does not find the plain value.
	/// </summary>
	[Serializable]
	public class EncryptedInt
	{
		private int _key;
		private int _masked;

		public EncryptedInt(int value)
		{
			_key = new Random().Next(1, int.MaxValue);
			Value = value;
		}

		public int Value
		{
			get { return _masked ^ _key; }
			set { _masked = value ^ _key; }
		}
	}
}
