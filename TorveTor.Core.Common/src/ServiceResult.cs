/*
 * Result objects report success, a message and an error code, with a generic variant that also
 * carries an entity. Static factories set the flag and message, and fields they leave unset keep
 * the constructor defaults.
 */
namespace TorveTor.Core.Common
{
	public class ServiceResult
	{
		public static ServiceResult Error(string message)
		{
			return new ServiceResult()
			{
				Message = message,
				IsSucceed = false
			};
		}

		/// <summary>
		/// Picks the message by outcome: Create(false, "ok", "failed") yields Message "failed".
		/// </summary>
		public static ServiceResult Create(bool success, string successMessage = "", string errorMessage = "")
		{
			return new ServiceResult()
			{
				Message = success ? successMessage : errorMessage,
				IsSucceed = success
			};
		}
		/// <summary>
		/// ErrorCode is not set here and stays 0.
		/// </summary>
		public ServiceResult()
		{
			this.IsSucceed = false;
			this.Message = string.Empty;

		}

		/// <summary>
		/// 是否成功
		/// </summary>
		public bool IsSucceed { get; set; }

		/// <summary>
		/// 异常信息，将丰富业务异常, 将status码响应为200,
		/// 不会将任何异常消息响应给调用方，这个字段中带有的所有错误消息，将响应给调用方
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// 错误码
		/// </summary>
		public int ErrorCode { get; set; }
	}

	public class ServiceResult<T> : ServiceResult
	{
		public T Entity { get; set; }

		public static ServiceResult<T> Create(bool successd, string message, T entity)
		{
			return new ServiceResult<T>()
			{
				IsSucceed = successd,
				Message = message,
				Entity = entity
			};
		}

		/// <summary>
		/// Message keeps the empty string from the base constructor.
		/// </summary>
		public static ServiceResult<T> Create(bool successd, T entity)
		{
			return new ServiceResult<T>()
			{
				IsSucceed = successd,
				Entity = entity
			};
		}
	}
}
