/*
 * Carries one employee record both ways: GetEmployee and the list calls fill it from JSON through
 * Json.NET's ToObject, and the create and update calls pass it to ApiCommunicator as the request
 * body. Property names have to match the server's JSON keys, since conversion maps members by
 * name. Every member except arbejder_firma and arbejder_nr can hold null, so a JSON null or
 * missing key leaves it null instead of failing conversion.
 */
namespace CalnoLin.Model
{
    public class EmployeeModel
    {
        /// <summary>
        /// One of only two non-nullable members: a missing key gives 0 and a JSON null throws
        /// during ToObject.
        /// </summary>
        public int arbejder_firma { get; set; }
        /// <summary>
        /// UpdateEmployeeList reads this to build each PATCH URL, so an entry left at 0 is sent to
        /// employee number 0.
        /// </summary>
        public int arbejder_nr { get; set; }
        public int? arbejder_arbejdertype { get; set; }
        public string arbejder_profil { get; set; }
        public string arbejder_fornavn { get; set; }
        public string arbejder_efternavn { get; set; }
        public string arbejder_adresse1 { get; set; }
        public string arbejder_adresse2 { get; set; }
        public int? arbejder_postnr { get; set; }
        public string arbejder_by { get; set; }
        /// <summary>
        /// Held as a string, so the text, including any leading zero, is kept as sent.
        /// </summary>
        public string arbejder_cprnr { get; set; }
        public string arbejder_ansatdato { get; set; }
        public string arbejder_rejstdato { get; set; }
        public int? arbejder_afdeling { get; set; }
        public int? arbejder_skattefrd1dag { get; set; }
        public int? arbejder_skattefrdperioden { get; set; }
        public int? arbejder_traekprocent { get; set; }
        public int? arbejder_restfrikort { get; set; }
        /// <summary>
        /// Held as int?, so a string value such as "0123" converts to 123, whereas
        /// arbejder_bankkontonr keeps its text unchanged as a string.
        /// </summary>
        public int? arbejder_bankregnr { get; set; }
        public string arbejder_bankkontonr { get; set; }
        public int? arbejder_atpkode { get; set; }
        public int? arbejder_feriekode { get; set; }
        public int? arbejder_shkode { get; set; }
        public int? arbejder_ampension { get; set; }
        public string arbejder_amstartdato { get; set; }
        public int? arbejder_ansaettelsestype { get; set; }
        public int? arbejder_ansaettelsevilkaer { get; set; }
        public int? arbejder_jobstatus { get; set; }
        public string arbejder_afloenningsform { get; set; }
        public int? arbejder_arbejdsstedda { get; set; }
        /// <summary>
        /// float? keeps about seven significant digits, so 1234567.89 is stored as 1234567.875. The
        /// same applies to arbejder_gennemsnitloen.
        /// </summary>
        public float? arbejder_bruttoloen { get; set; }
        public string arbejder_sidstopdstamdata { get; set; }
        public string arbejder_sidstopdtrans { get; set; }
        public string arbejder_slettet { get; set; }
        public int? arbejder_loen { get; set; }
        /// <summary>
        /// Nullable bool: a JSON null or missing key stays null, which is distinct from false.
        /// </summary>
        public bool? arbejder_changed { get; set; }
        public string arbejder_landekode { get; set; }
        public string arbejder_andetarbejdssted { get; set; }
        public string arbejder_personalegruppe { get; set; }
        public float? arbejder_gennemsnitloen { get; set; }
        public string arbejder_email { get; set; }
        public string arbejder_bemaerkning1 { get; set; }
        public string arbejder_bemaerkning2 { get; set; }
        public string arbejder_sletbemaerkning { get; set; }
        public string arbejder_dabarsel { get; set; }
        public int? arbejder_garantiloenfuldtid { get; set; }
        public int? arbejder_garantiloendeltid { get; set; }
        public int? arbejder_frivilligtraekprocent { get; set; }
        public int? arbejder_beskaeftigelseskode { get; set; }
        public string arbejder_produktionsenhedsnr { get; set; }
        public int? arbejder_groenlandskkommune { get; set; }
        public string arbejder_fritagelsesattest { get; set; }
        public bool? arbejder_overfoert { get; set; }
        public string arbejder_skattekort { get; set; }
        public int? arbejder_dalouddannelsesbidrag { get; set; }
        public string arbejder_udlaertdato { get; set; }
        public int? arbejder_arbejdsfunktion2 { get; set; }
        public int? arbejder_sundhedsordning { get; set; }
        public int? arbejder_mokode { get; set; }
        public int? arbejder_fokode { get; set; }
        public string arbejder_eboks { get; set; }
        public string arbejder_loesarbejder { get; set; }
        public string arbejder_mailkode { get; set; }
        public string arbejder_fhkode { get; set; }
        public int? arbejder_tilladnegativloen { get; set; }
        public int? arbejder_kompetencefond { get; set; }
        public int? arbejder_samarbuddannelsesfond { get; set; }
        public string arbejder_ansaettelsesforhold { get; set; }
        public string arbejder_anciennitetsdato { get; set; }
        public string arbejder_tekst1 { get; set; }
        public string arbejder_tekst2 { get; set; }
        public string arbejder_tekst3 { get; set; }
        public string arbejder_tekst4 { get; set; }
        public string arbejder_tekst5 { get; set; }
        public string arbejder_overenskomsttekst { get; set; }
        public bool? arbejder_kladde { get; set; }
    }

}
