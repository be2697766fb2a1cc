/*
 * One error entry. Index stays -1 unless the 422 parser finds a numeric index.
 */
namespace BrivaTo.Response {
    public class ApiError {

        public string Description { get; set; }

        public string Field { get; set; }

        public string Validator { get; set; }

        public int Index { get; set; } = -1;
    }
}
