/*
 * Flat model of one employee record whose property names mirror the JSON fields. The Employee
 * endpoints fill it with ToObject<EmployeeModel> and pass it as the payload to POST and PATCH.
 */
namespace BrivaTo.Model
{
	public class EmployeeModel
	{
		/// <summary>
		/// arbejder_firma and arbejder_nr are the only value-type properties without ?, so they
		/// read as 0 when the JSON omits them; every other property stays null when absent.
		/// </summary>
		public int arbejder_firma { get; set; }
		/// <summary>
		/// UpdateEmployeeList takes the number for each request URL from this property, so it must
		/// be set on every model in that list.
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
		public string arbejder_cprnr { get; set; }
		/// <summary>
		/// This and the other properties ending in dato are plain strings, so the model keeps
		/// whatever format the JSON carries and parses nothing.
		/// </summary>
		public string arbejder_ansatdato { get; set; }
		public string arbejder_rejstdato { get; set; }
		public int? arbejder_afdeling { get; set; }
		public int? arbejder_skattefrd1dag { get; set; }
		public int? arbejder_skattefrdperioden { get; set; }
		public int? arbejder_traekprocent { get; set; }
		public int? arbejder_restfrikort { get; set; }
		public int? arbejder_bankregnr { get; set; }
		/// <summary>
		/// Held as a string, unlike the int? above it, so a string value keeps any leading zeros.
		/// </summary>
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
		/// A float keeps only about seven significant digits of the JSON number.
		/// </summary>
		public float? arbejder_bruttoloen { get; set; }
		public string arbejder_sidstopdstamdata { get; set; }
		public string arbejder_sidstopdtrans { get; set; }
		public string arbejder_slettet { get; set; }
		/// <summary>
		/// A nullable bool keeps three states: true, false or not given.
		/// </summary>
		public bool? arbejder_loen { get; set; }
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
		public bool? arbejder_tilladnegativloen { get; set; }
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
