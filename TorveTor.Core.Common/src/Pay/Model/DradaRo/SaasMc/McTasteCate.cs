/*
 * Groups a list of taste options for a food item under one category name.
 */
using System.Collections.Generic;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class McTasteCate
    {
        public string CateName { get; set; }

        public List<McTasteInfo> Tastes { get; set; }
    }
}
