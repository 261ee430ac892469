namespace Framework
{
    using System.Data;
    using i6.Common.Facade;

    /// <summary>
    /// Thin pass-through: each method forwards straight to the facade proxy and adds no checks or
    /// error handling, so proxy exceptions reach the caller unchanged.
    /// </summary>
    public class BusinessLogService : IBusinessLogService
    {
        private BusinessLogFacadeProxy proxy = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public BusinessLogService()
        {
            // One proxy is created per service instance and reused for every call on it.
            proxy = new BusinessLogFacadeProxy();
            
        }


        /// <summary>
        /// 读取数据，返回一个读取后的数据表
        /// </summary>
        /// <param name="ASql"></param>
        /// <returns></returns>
        public DataView GetSysLogDv(string ASql)
        {
            // The SQL text is passed through unchanged, so the caller is responsible for what it
            // contains.
            return proxy.GetSysLogDv(ASql);
        }


        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="AEsCode">事件代码</param>
        /// <param name="AMemo">备注说明</param>
        /// <returns></returns>
        public bool InsertSysLog(int AEsCode, string AMemo)
        {
            // The int overload maps to InsertSysLogOne while the string overloads map to
            // InsertSysLogTwo and InsertSysLogThree; changing a parameter type changes which
            // back-end call is made.
            return proxy.InsertSysLogOne(AEsCode, AMemo);
        }

        /// <summary>
        /// 根据登录名删除指定Sys_log表
        /// </summary>
        /// <param name="AEsCode">登录名</param>
        /// <returns></returns>
        public bool DeleteSysLog(string AEsCode)
        {
            return proxy.DeleteSysLog(AEsCode);
        }

        /// <summary>
        /// 获取名称返回
        /// </summary>
        /// <param name="AEsCode">代码</param>
        /// <returns></returns>
        public string GetEsName(string AEsCode)
        {
            return proxy.GetEsName(AEsCode);
        }
        /// <summary>
        /// 不带分类码的日志操作
        /// </summary>
        /// <param name="AEsCode">代码</param>
        /// <returns></returns>
        public bool InsertSysLog(string AEsCode)
        {
            return proxy.InsertSysLogTwo(AEsCode);
        }
        /// <summary>
        /// 不带分类码的日志操作,带简单描述
        /// </summary>
        /// <param name="AEsCode">"操作代码"</param>
        /// <param name="AMemo">"备注"</param>
        /// <returns></returns>
        public bool InsertSysLog(string AEsCode, string AMemo)
        {
            return proxy.InsertSysLogThree(AEsCode, AMemo); 
        }


    }
}
