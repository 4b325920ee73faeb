/*
 * Holds five float values per entry, and Bewehrung fills f1 to f4.
 */
namespace ExcelView
{
	class Eintrag
	{
		public float f1{ get; set; }
		public float	f2{ get; set; }
		public float	f3{ get; set; }
		public float f4 { get; set;}
		public float f5 { get; set;}
		public Eintrag()
		{
		}
	}

}
