/*
 * Saves and restores the signed-in user's Identity and Principal in the session through an
 * IStorage wrapper, under two fixed keys, and puts the restored objects on the page. Load reads
 * what a Save stored in an earlier request. PageBase calls Load during OnInit and treats any
 * exception as the user not being logged in.
 */
using System.Web.UI;

using AspNetPlatform.Framework.WebUI;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Security
{
    /// <summary>
    /// 用于存储和取得Identity和Principal的类 
    /// </summary>
    public class Storer
    {
        /// <summary>
        /// The two keys must stay distinct, since each one names a separate stored object.
        /// </summary>
        public const string IdentityName = "Identity";
        public const string PrincipalName = "PrincipalName";


        private PageBase targetPage;
        private IStorage storage;

        public Storer(PageBase page)
        {
            targetPage = page;
            storage = new Session(page);
        }

        /// <summary>
        /// 保存Identity和Principal的函数
        /// </summary>
        /// <param name="identity">Identity</param>
        /// <param name="principal">Principal</param>
        public void Save(Identity identity, Principal principal)
        {
            SaveIdentity(identity);
            SavePrincipal(principal);
        }

        /// <summary>
        /// 得到Identity和Principal的函数
        /// </summary>
        public void Load()
        {
            // The identity loads first because LoadPrincipal attaches the page's identity to the
            // principal.
            LoadIdentity();
            LoadPrincipal();
        }

        /// <summary>
        /// 清除当前对象中的所有数据
        /// </summary>
        public void Clearup()
        {
            storage.ClearObject();
        }

        /// <summary>
        /// 从存储器中得到Identity
        /// </summary>
        private void LoadIdentity()
        {
            Identity tempIdentity = (Identity)storage.LoadObject(IdentityName);
            targetPage.UserIdentity = tempIdentity;
        }

        /// <summary>
        /// 从存储器中得到Principal
        /// </summary>
        private void LoadPrincipal()
        {
            Principal tempPrincipal = (Principal)storage.LoadObject(PrincipalName);
            // The principal's identity field is not serialized, so it is reset to the page's
            // identity and both end up referring to the same object. If no principal was stored
            // and the lookup yields null, this line throws, and PageBase answers that by sending
            // the user to the login page.
            tempPrincipal.TargetIdentity = targetPage.UserIdentity;
            targetPage.UserPrincipal = tempPrincipal;
        }

        /// <summary>
        /// 把Identity存入存储器
        /// </summary>
        /// <param name="identity">Identity</param>
        private void SaveIdentity(Identity identity)
        {
            storage.SaveObject(IdentityName, identity);
        }

        /// <summary>
        /// 把Principal存入存储器
        /// </summary>
        /// <param name="principal"></param>
        private void SavePrincipal(Principal principal)
        {
            storage.SaveObject(PrincipalName, principal);
        }
    }
}
