using System;

namespace GalroRo.Interior.Data.DataModel.Field
{

	/// <summary>
	/// Autonumber Datum interface.
	/// </summary>
	/// <remarks>
	/// Autonumber datum have an additional lifecycle state of uninitialised.
	/// </remarks>
	internal interface IDatumAuto : IDatum, IComparable
	{
		/// <summary>
		/// Auto datums start uninitialised until Initialise gives them a number.
		/// </summary>
		bool IsInitialised();
		void Initialise(decimal decValue);
	}

}
