/*
 * Builds the EF6 fluent mapping for MbType, the largest of these configurations, in its
 * constructor. It names the table after the class, keys it on Id, requires TId, WarehouseID and
 * Account, and then lists the other properties so they take conventional column settings.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// As an EntityTypeConfiguration, it has no effect until an instance is added to a
    /// DbModelBuilder's configurations while the model is built.
    /// </summary>
    public class MbTypeConfiguration : EntityTypeConfiguration<MbType>
    {
        public MbTypeConfiguration()
            : base()
        {
            ToTable(nameof(MbType));
            // Id is the key EF uses for identity tracking and for locating rows on update and
            // delete; TypeID below is only an ordinary column in this mapping.
            HasKey(p => p.Id);
            // The required properties appear in a different order than in the other
            // configurations, but the order of these calls does not change the resulting mapping.
            Property(p => p.TId).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.Account).IsRequired();

            // Remaining Properties
            Property(p => p.AddGiveRate);
            // Listing a property here neither renames nor resizes its column; column types follow
            // EF conventions for each CLR type, and properties missing from the list are still
            // mapped.
            Property(p => p.AddSolu);
            Property(p => p.AmtFlag);
            Property(p => p.AutoUpCardFlag);
            Property(p => p.CardCostAmt);
            Property(p => p.CreateDate);
            Property(p => p.CreateMan);
            Property(p => p.DateFlag);
            Property(p => p.DateNum);
            Property(p => p.DbirthFlag);
            Property(p => p.DbirthNum);
            Property(p => p.Discount);
            Property(p => p.DiscSolution);
            Property(p => p.EndDate);
            Property(p => p.EndTime);
            Property(p => p.LcMbFlag);
            Property(p => p.LcMbView);
            Property(p => p.LmtDayTime);
            Property(p => p.LmtETime);
            Property(p => p.LmtETime1);
            Property(p => p.LmtETime2);
            Property(p => p.LmtSpNum);
            Property(p => p.LmtSpNum1);
            Property(p => p.LmtSpNum2);
            Property(p => p.LmtSpTime);
            Property(p => p.LmtSTime);
            Property(p => p.LmtSTime1);
            Property(p => p.LmtSTime2);
            Property(p => p.MbCardProp);
            Property(p => p.MbExt);
            Property(p => p.MbirthFlag);
            Property(p => p.MbirthNum);
            Property(p => p.ModifyDate);
            Property(p => p.ModifyMan);
            Property(p => p.Remark);
            Property(p => p.RoundScore);
            Property(p => p.RtnType);
            Property(p => p.ScoreFlag);
            Property(p => p.ScoreSolu);
            Property(p => p.ScoreUnit);
            Property(p => p.SellWay);
            Property(p => p.SpPluFlag);
            Property(p => p.SpPriceFlag);
            Property(p => p.StartDate);
            Property(p => p.StartTime);
            Property(p => p.TimeFlag);
            Property(p => p.TimeNum);
            Property(p => p.TypeID);
            Property(p => p.TypeName);
            Property(p => p.UpCardMoney);
            Property(p => p.WeekNum);
            Property(p => p.WeekStr);
            Property(p => p.WxCardSetId);
        }
    }
}
