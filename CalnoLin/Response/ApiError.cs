/*
 * One validation or request error; Index stays -1 unless a list row is identified.
 */
namespace CalnoLin.Response {
    public class ApiError {
        public string Description { get; set; }
        public string Field { get; set; }
        public string Validator { get; set; }
        public int Index { get; set; } = -1;
    }
}
