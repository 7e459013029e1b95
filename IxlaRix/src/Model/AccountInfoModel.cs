/*
 * Plain data holder for an account's company, access level and admin flags, with the company's
 * admins as an integer array.
 */
namespace IxlaRix.Model
{
    public class AccountInfoModel
    {
        public string companyCode { get; set; }
        public string companyName { get; set; }
        public int accountLevelId { get; set; }
        public string accountLevelName { get; set; }
        public bool superAdmin { get; set; }
        public bool companyAdmin { get; set; }
        public int[] companyAdmins { get; set; }
    }
}
