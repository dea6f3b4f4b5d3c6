using System;

namespace GalroRo.Interior.Data.DataModel.Field
{

	/// <summary>
	/// An atomic unit of application state.
	/// </summary>
	internal interface IDatum : IComparable
	{
		DataVersion Version { get; }
		object CurrentValue { get; set; }
		object OrigionalValue { get; }
		void DataLoad(object objValue);
		/// <summary>
		/// The flag selects whether the original or the current value is written out.
		/// </summary>
		object DataSave(bool bOrigional);
		void DataSaved();
	}

}
