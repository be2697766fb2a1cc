/*
 * Holds the user section of the login response; all five members are strings, so a JSON null
 * leaves each one null.
 */
namespace CalnoLin.Model
{
    public class UserModel
    {
        public string bruger_firma { get; set; }
        public string bruger_brugernavn {  get; set; }
        public string bruger_navn { get; set; }
        public string bruger_email { get; set; }
        public string bruger_mobil { get; set; }
    }
}
