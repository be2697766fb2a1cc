/*
 * Holds one salary transaction row with three required int members; the rest are nullable, so JSON
 * nulls leave them null. The amounts use float?, which keeps about seven significant digits.
 */
namespace CalnoLin.Model
{
    public class SalaryTransactionModel
    {
        public int loentransaktion_firma { get; set; }
        public int loentransaktion_arbejder { get; set; }
        public int loentransaktion_loenart { get; set; }
        public int? loentransaktion_loebenr { get; set; }
        public float? loentransaktion_antal { get; set; }
        public float? loentransaktion_sats { get; set; }
        public float? loentransaktion_beloeb { get; set; }
        public float? loentransaktion_beregnet { get; set; }
        public int? loentransaktion_afdnr { get; set; }
        public int? loentransaktion_projekt { get; set; }
        public string loentransaktion_tekst { get; set; }
        public int? loentransaktion_dato1feriedag { get; set; }
        public string loentransaktion_udbkode { get; set; }
        public bool? loentransaktion_fejl { get; set; }
    }
}
