/*
 * Nested read/write flags describing a user's access rights, with salary rights split further into
 * separate order and approve permissions, each carrying its own Read and Write.
 */
namespace CalnoLin.Model {
    public class AccessRightModel : AccessRightReadWriteModel {
        public bool SuperAdmin { get; set; }
        public bool Archive { get; set; }
        public AccessRightSalaryModel Salary { get; set; }
    }

    public class AccessRightSalaryModel : AccessRightReadWriteModel {
        public AccessRightReadWriteModel Order { get; set; }
        public AccessRightReadWriteModel Approve { get; set; }
    }

    public class AccessRightReadWriteModel {
        public bool Read { get; set; }
        public bool Write { get; set; }
    }
}
