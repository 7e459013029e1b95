// Stand-in card server, organisation: companies, their group tree and members, read from the --org data file.
// File format: {"companies":[{"code":"C1","name":"Acme","admins":["<account>"],
//   "root":{"name":"Acme","members":["<account>"],"children":[{"name":"Sales","members":[],"children":[]}]}}]}
// Members are accounts (phone or e-mail); what is shown of them comes from the registered user, if any.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandInServer
{
    public class Company
    {
        public string Code, Name;
        public List<string> Admins = new List<string>();
        public OrgGroup Root;
    }

    public class OrgGroup
    {
        public long Id;
        public string Name;
        public List<string> Members = new List<string>();
        public List<OrgGroup> Children = new List<OrgGroup>();

        public IEnumerable<OrgGroup> All() => new[] { this }.Concat(Children.SelectMany(c => c.All()));
    }

    public partial class Server
    {
        private readonly List<Company> companies = new List<Company>();

        private void RegisterOrganization()
        {
            if (options.OrganizationFile != null)
            {
                var data = JsonConvert.DeserializeAnonymousType(File.ReadAllText(options.OrganizationFile), new { companies = new List<Company>() });
                companies.AddRange(data.companies);
                long id = 0;
                foreach (var group in companies.Where(c => c.Root != null).SelectMany(c => c.Root.All())) group.Id = ++id;
            }
            routes["/user/queryOrganizationList"] = OrganizationTree;
            routes["/user/queryAllStaff"] = SearchStaff;
        }

        private IEnumerable<Company> CompaniesOf(User user) =>
            user == null ? Enumerable.Empty<Company>() : companies.Where(c => c.Root != null && c.Root.All().Any(g => Knows(g.Members, user)));

        private static bool Knows(IEnumerable<string> accounts, User user) => accounts.Any(a => a == user.Mobile || a == user.Email);

        private string CompanyName(User user) => CompaniesOf(user).Select(c => c.Name).FirstOrDefault();

        /// <summary>The companies the user belongs to, as GetAccountInfo returns them; empty for a private user.</summary>
        private object AccountInfo(User user) => CompaniesOf(user).Select(c => new
        {
            companyCode = c.Code, companyName = c.Name,
            accountLevelId = Knows(c.Admins, user) ? 1 : 2, accountLevelName = Knows(c.Admins, user) ? "管理员" : "员工",
            superAdmin = false, companyAdmin = Knows(c.Admins, user),
            companyAdmins = c.Admins.Select(FindUser).Where(u => u != null).Select(u => u.Id).ToArray()
        }).ToArray();

        private object Book(Company company, string account)
        {
            var user = FindUser(account);
            return new
            {
                bookId = user?.Id.ToString() ?? account, mzNumber = user?.MzNumber, nickName = user?.NickName ?? account,
                mobileNumber = user?.Mobile ?? account, companyName = company.Name,
                cardNum = user == null ? "0" : cards.Count(c => c.Owner == user && !c.Deleted).ToString(), avatarID = FileUrl(user?.Avatar)
            };
        }

        private object GroupNode(Company company, OrgGroup group, bool admin) => new
        {
            groupId = group.Id.ToString(), groupName = group.Name, companyCode = company.Code, iconSkin = group == company.Root ? "company" : "group",
            companyFlag = group == company.Root, adminFlag = admin,
            books = group.Members.Select(m => Book(company, m)).ToArray(),
            children = group.Children.Select(g => GroupNode(company, g, admin)).ToArray()
        };

        private object OrganizationTree(Request request)
        {
            var user = FindUser(request.Query["mobileNumber"]);
            if (user == null) return Fail(AccountNotExist);
            var company = CompaniesOf(user).FirstOrDefault(c => c.Code == request.Query["companyCode"]);
            if (company == null) return Fail("不是该企业的成员");
            return Ok(GroupNode(company, company.Root, Knows(company.Admins, user)));
        }

        /// <summary>Members of the caller's company whose name or account contains the text.</summary>
        private object SearchStaff(Request request)
        {
            var user = FindUser(request.Query["mobileNumber"]);
            var company = CompaniesOf(user).FirstOrDefault(c => c.Code == request.Query["companyCode"]);
            if (company == null) return Fail("不是该企业的成员");
            string text = request.Query["userName"] ?? "";
            var found = company.Root.All().SelectMany(g => g.Members.Select(m => (Group: g, Account: m, User: FindUser(m))))
                .Where(x => (x.User?.NickName ?? "").Contains(text) || x.Account.Contains(text))
                .Select(x => new
                {
                    mobileNumber = x.User?.Mobile ?? x.Account, email = x.User?.Email, groupName = x.Group.Name, userName = x.User?.NickName ?? x.Account,
                    bindDate = "", id = x.User?.Id.ToString(), mzNumber = x.User?.MzNumber
                }).ToArray();
            return Ok(new { pageIndex = 1, pageSize = found.Length, dataCount = found.Length, pageCount = 1, datas = found });
        }
    }
}
