/*
 * Flat model of the user part of the login reply, held entirely as strings.
 */
namespace BrivaTo.Model
{
	public class UserModel
	{
		public string bruger_firma { get; set; }
		public string bruger_brugernavn { get; set; }
		public string bruger_navn { get; set; }
		public string bruger_email { get; set; }
		public string bruger_mobil { get; set; }
	}
}
