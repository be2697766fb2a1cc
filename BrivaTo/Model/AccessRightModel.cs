/*
 * Nested access flags. AccessRightModel adds SuperAdmin and Archive to Read and Write and holds
 * Salary, whose Order and Approve each carry their own Read and Write pair.
 */
namespace BrivaTo.Model {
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
