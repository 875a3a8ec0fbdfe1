/*
 * Builds a service id string from a method's declaring type, its name and its parameter names.
 */
using System;
using System.Linq;
using System.Reflection;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// 默认服务标识生成器。
    /// </summary>
    public class DefaultServiceIdGenerator : IServiceIdGenerator
    {
        /// <summary>
        /// 生成服务标识。
        /// </summary>
        /// <param name="method">服务方法。</param>
        /// <returns>服务标识。</returns>
        public string GenerateServiceId(MethodInfo method)
        {
            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }
            var declaringType = method.DeclaringType;
            if (declaringType == null)
            {
                // A method declared at module level has no DeclaringType, so it cannot get an id.
                throw new ArgumentNullException("DeclaringType", "方法的定义类型不能为空。");
            }
            string serviceId = declaringType.FullName + "." + method.Name;
            var parameters = method.GetParameters();
            if (parameters.Any())
            {
                // Only parameter names are appended, not their types. Example: Add(int a, int b)
                // on type N.Calc gives N.Calc.Add_a_b, and a parameterless Ping gives N.Calc.Ping.
                serviceId = serviceId + "_" + String.Join("_", parameters.Select(i => i.Name));
            }
            return serviceId;
        }
    }
}
