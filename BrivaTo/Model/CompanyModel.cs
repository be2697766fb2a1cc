/*
 * Holds the Company part of LoginResponse as plain auto-properties with no logic. The names keep
 * their lowercase prefixed form, so Newtonsoft.Json can bind matching JSON keys without attribute
 * mapping. JSON keys that match no property are ignored by default. A property missing from the
 * JSON keeps its default value of 0, false or null.
 */
namespace BrivaTo.Model {
    public class CompanyModel {

        /// <summary>
        /// Int fields are value types. A JSON null here makes Newtonsoft.Json throw during
        /// deserialization instead of leaving 0.
        /// </summary>
        public int firma_nr { get; set; }

        public string firma_navn { get; set; }

        public string firma_adresse1 { get; set; }

        public string firma_adresse2 { get; set; }

        /// <summary>
        /// Stored as an int, so leading zeros can't be kept; compare firma_leveringspostnr, which
        /// is a string.
        /// </summary>
        public int firma_postnr { get; set; }

        public string firma_by { get; set; }

        public string firma_telefon { get; set; }

        /// <summary>
        /// Numeric fields like this are limited to the Int32 range, and a JSON number above
        /// 2147483647 fails to deserialize.
        /// </summary>
        public int firma_cvrnr { get; set; }

        public int firma_regnr { get; set; }

        /// <summary>
        /// Stored as a string rather than a number, so its text is kept exactly as sent.
        /// </summary>
        public string firma_kontonr { get; set; }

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

        /// <summary>
        /// Several of the fields from here on are plain strings. Whatever text is sent is stored
        /// unparsed, and callers do any conversion.
        /// </summary>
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

        /// <summary>
        /// Stored as received; nothing in this class transforms it.
        /// </summary>
        public string firma_hashedkodeord { get; set; }

        public string firma_leveringsnavn { get; set; }

        public string firma_leveringsadresse1 { get; set; }

        public string firma_leveringsadresse2 { get; set; }

        /// <summary>
        /// Being a string, unlike firma_postnr, this field keeps formatting such as leading zeros.
        /// </summary>
        public string firma_leveringspostnr { get; set; }

        public string firma_leveringsby { get; set; }

        public bool firma_proarkiv_ingenautosoeg { get; set; }

        public bool firma_feriekode { get; set; }

        public bool firma_ktbilagarbejder { get; set; }

        public bool firma_groenlandskskat { get; set; }
    }
}
