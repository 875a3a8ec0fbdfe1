/*
 * Plain record of one feedback submission: contact, picture URL, content, remark, integer source
 * and status codes, device identity and creation time.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    public class Feedback
    {
        public int TId { get; set; }

        public string UserContact { get; set; }

        public string PicUrl { get; set; }

        public string Content { get; set; }

        public string Remark { get; set; }

        public int Source { get; set; }

        public int Status { get; set; }

        public string DeviceIdentity { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
