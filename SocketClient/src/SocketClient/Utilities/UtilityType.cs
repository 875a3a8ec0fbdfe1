using System;
using Newtonsoft.Json.Linq;

namespace SocketClient.Utilities
{
    /// <summary>
    /// Cached Type objects for type checks. The fields are public and not readonly, so an
    /// assignment anywhere changes them for every user.
    /// </summary>
    public static class UtilityType
    {
        /// <summary>
        /// json对象类型
        /// </summary>
        public  static Type JObjectType = typeof(JObject) ;
        /// <summary>
        /// jarray数组类型
        /// </summary>
        public   static Type JArrayType = typeof(JArray) ;
        /// <summary>
        /// 对象类型
        /// </summary>
        public   static Type ObjectType = typeof(Object) ;
        /// <summary>
        /// 基础类型
        /// </summary>
        public   static Type ConvertibleType = typeof(IConvertible) ;

    }
}
