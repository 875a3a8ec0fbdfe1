/*
 * Maps the PosBill entity to the PosBill table with Id as its primary key and TId as a separate
 * required column. Nearly every property is marked required, so inserts and updates through this
 * mapping must supply a value for each of them. Only DisColor and TId_local are left to
 * convention.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosBillConfiguration : EntityTypeConfiguration<PosBill>
    {
        public PosBillConfiguration()
        {
            ToTable("PosBill");
            // Only Id forms the key, so this mapping does not make TId values unique.
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.Alignment).IsRequired();
            Property(p => p.AreaName).IsRequired();
            Property(p => p.AreaNo).IsRequired();
            Property(p => p.CodeDeepFlag).IsRequired();
            Property(p => p.CodeFontStyle).IsRequired();
            Property(p => p.DrvFontName).IsRequired();
            // DisColor, unlike its neighbours, is not marked required, so its column nullability
            // follows its CLR type.
            Property(p => p.DisColor);
            Property(p => p.DisFormat).IsRequired();
            Property(p => p.DrvFontSize).IsRequired();
            Property(p => p.DrvFontStyle).IsRequired();
            Property(p => p.FlagGroup).IsRequired();
            Property(p => p.ItemAlias).IsRequired();
            Property(p => p.ItemAndValue).IsRequired();
            Property(p => p.ItemIndex).IsRequired();
            Property(p => p.ItemName).IsRequired();
            Property(p => p.ItemNo).IsRequired();
            Property(p => p.ItemRemark).IsRequired();
            Property(p => p.ItemVisible).IsRequired();
            Property(p => p.ItemWidth).IsRequired();
            Property(p => p.LFCount).IsRequired();            
            Property(p => p.LineHeight).IsRequired();
            Property(p => p.LineLF).IsRequired();
            Property(p => p.LineMarkStr).IsRequired();            
            Property(p => p.OverRange).IsRequired();
            Property(p => p.ParentNo).IsRequired();
            Property(p => p.SpLineStyle).IsRequired();
            Property(p => p.StepFlag).IsRequired();
            Property(p => p.SysFlag).IsRequired();
            // TId_local has no IsRequired, so it can be left empty when its property type allows
            // null, unlike TId above.
            Property(p => p.TId_local);            
            Property(p => p.ValueStyle).IsRequired();
            Property(p => p.WarehouseId).IsRequired();
        }
    }

}
