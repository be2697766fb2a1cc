/*
 * Holds the company data that Login reads from the company member of the login response.
 * Json.NET's ToObject fills each property from the JSON member of the same name, so the property
 * names must match the server's keys. A key with no matching property is ignored, and a property
 * with no key keeps its default.
 */
namespace CalnoLin.Model
{
    public class CompanyModel
    {
        /// <summary>
        /// Non-nullable int: a missing key leaves 0, while an explicit JSON null makes ToObject
        /// throw, so the whole Login call fails.
        /// </summary>
        public int firma_nr { get; set; }
        public string firma_navn { get; set; }
        public string firma_adresse1 { get; set; }
        public string firma_adresse2 { get; set; }
        public int firma_postnr { get; set; }
        public string firma_by { get; set; }
        public string firma_telefon { get; set; }
        /// <summary>
        /// Held as int, so a value above 2147483647 fails conversion; for example, 2147483648
        /// throws an overflow during Login.
        /// </summary>
        public int firma_cvrnr { get; set; }
        public int firma_regnr { get; set; }
        /// <summary>
        /// Held as a string, so the text is kept exactly as the server sends it, leading zeros
        /// included.
        /// </summary>
        public string firma_kontonr { get; set; }
        /// <summary>
        /// Non-nullable bool: a missing key reads as false and a JSON null throws during
        /// conversion. The same holds for every bool property in this class.
        /// </summary>
        public bool firma_statistik { get; set; }
        public bool firma_14dagsloen { get; set; }
        public bool firma_maanedsloenbagud { get; set; }
        public bool firma_maanedsloenforud { get; set; }
        public int firma_brance { get; set; }
        public int firma_automatisksats { get; set; }
        public bool firma_laast { get; set; }
        public string firma_bemaerkning1 { get; set; }
        public string firma_bemaerkning2 { get; set; }
        public string firma_bemaerkning3 { get; set; }
        public bool firma_overfoert { get; set; }
        public string firma_logonlocked { get; set; }
        public int firma_logoncount { get; set; }
        public string firma_logontime { get; set; }
        public string firma_logonip { get; set; }
        public string firma_dabarsel { get; set; }
        public string firma_email { get; set; }
        public string firma_testkoersel { get; set; }
        public string firma_spaerret { get; set; }
        public string firma_accessInternet { get; set; }
        public string firma_accessPAS { get; set; }
        public string firma_fravaersstatistik { get; set; }
        public string firma_papir { get; set; }
        public string firma_visloentransafdnr { get; set; }
        public bool firma_manuelskattekort { get; set; }
        public bool firma_loentranspaaslettetarbejder { get; set; }
        public bool firma_personligesatser { get; set; }
        public bool firma_changed { get; set; }
        public bool firma_changedoverfoert { get; set; }
        public bool firma_dalouddannelsesbidrag { get; set; }
        public string firma_projektnr { get; set; }
        public string firma_projektkartotek { get; set; }
        public string firma_loenartsrelation { get; set; }
        public string firma_sundhedsordning { get; set; }
        /// <summary>
        /// firma_mokode and firma_fokode are non-nullable ints here, while EmployeeModel declares
        /// its matching members as int?, so a JSON null is accepted there but throws here.
        /// </summary>
        public int firma_mokode { get; set; }
        public int firma_fokode { get; set; }
        public int firma_skattebetaling { get; set; }
        public bool firma_loesarbejder { get; set; }
        public bool firma_sidsteloenkoersel { get; set; }
        public string firma_manspaerdato { get; set; }
        public string firma_mailkode { get; set; }
        public int firma_godkendantal { get; set; }
        public bool firma_manglergodkendelse { get; set; }
        public bool firma_anvenderkompetencefonde { get; set; }
        public bool firma_demofirma { get; set; }
        public string firma_shopgoerelse { get; set; }
        public bool firma_loentranstekst { get; set; }
        public bool firma_jatilalleansatte { get; set; }
        public int firma_kontoplanversion { get; set; }
        public bool firma_ebokserhverv { get; set; }
        public bool firma_alleloensedlerieboks { get; set; }
        public bool firma_visloenartkode { get; set; }
        public bool firma_sympa { get; set; }
        public string firma_hashedkodeord { get; set; }
        public string firma_leveringsnavn { get; set; }
        public string firma_leveringsadresse1 { get; set; }
        public string firma_leveringsadresse2 { get; set; }
        public string firma_leveringspostnr { get; set; }
        public string firma_leveringsby { get; set; }
        public bool firma_proarkiv_ingenautosoeg { get; set; }
        public bool firma_feriekode { get; set; }
        public bool firma_ktbilagarbejder { get; set; }
        public bool firma_groenlandskskat { get; set; }
    }
}
