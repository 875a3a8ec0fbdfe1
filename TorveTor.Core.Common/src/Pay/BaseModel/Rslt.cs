namespace TorveTor.Core.Common.Pay.BaseModel
{
    /// <summary>
    /// Result of a business call: a success flag, a message and the data. The Biz*Rslt methods
    /// fill this instance and return it, e.g. new Rslt&lt;string&gt;().BizErrorRslt("...").
    /// Plain properties, so the same shape goes over the wire as JSON.
    /// </summary>
    public class Rslt<T>
    {
        /// <summary>
        /// True only after BizSuccessRslt (or when a reply said so); a new instance is false.
        /// </summary>
        public bool IsDefaultBizSuccess { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }

        /// <summary>
        /// Marks this result as failed. A null msg keeps the message already held, so
        /// rslt.BizErrorRslt().Message gives the failed result's own message.
        /// </summary>
        public Rslt<T> BizErrorRslt(string msg = null, T data = default(T))
        {
            IsDefaultBizSuccess = false;
            if (msg != null)
            {
                Message = msg;
            }
            Data = data;
            return this;
        }

        /// <summary>
        /// Marks this result as successful with the given message and data.
        /// </summary>
        public Rslt<T> BizSuccessRslt(string msg, T data = default(T))
        {
            IsDefaultBizSuccess = true;
            Message = msg;
            Data = data;
            return this;
        }
    }
}
