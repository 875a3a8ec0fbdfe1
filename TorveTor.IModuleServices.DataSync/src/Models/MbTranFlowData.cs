/*
 * Groups a card, member info, hold record and log with a bool Type flag; cardFlowList can carry
 * several flow rows, unlike MbCardData's single CardFlow.
 */
using System;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class MbTranFlowData
    {
        public bool Type { get; set; }

        public MbCard mbCard { get; set; }

        public List<MbCardFlow> cardFlowList { get; set; }

        public PosMbInfo mbinfo { get; set; }

        public MbHoldRecFlow holdRecFlow { get; set; }

        public MbInfoLog mbLog { get; set; }
    }
}
