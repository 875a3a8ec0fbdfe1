/*
 * Extends QueryParams with an int Type, which defaults to 0.
 */
using TorveTor.Core.Common.FormatModel;
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class QueySysLogParams : QueryParams
    {
        public int Type{ get; set; }
    }
}
