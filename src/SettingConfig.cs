/*
 * A single settings record, loaded by ConfigMgr through readConfigV into settingConfig rather than
 * into a keyed dictionary, so it stays null until Initialize has awaited that read.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class SettingConfig : BaseConfig {


        /// <summary>
        /// UniqueID returns the string boxA; ConfigMgr never looks this record up by it, since it
        /// keeps only one instance.
        /// </summary>
        public override object UniqueID => boxA;

        public string boxA{get;set;}

        public int boxP{get;set;}

        public int boxN1{get;set;}

        public int boxN2{get;set;}

        public int portN1{get;set;}

        public int portN2{get;set;}

        public int portT{get;set;}

        public int portT2{get;set;}

        public int planeT0{get;set;}

        public int planeT2{get;set;}

        public int planeT3{get;set;}

        public int redPackage{get;set;}

        public int redPackageAD{get;set;}

        public int planePoolP{get;set;}

        public int offlineMultiple{get;set;}

        public int offlineTime{get;set;}

        public int Selln0{get;set;}

        public int Selln1{get;set;}

        public int Sellnr1{get;set;}

        public int Selln2{get;set;}

        public int Sellnr2{get;set;}

        public int SellBuffUpper{get;set;}

        /// <summary>
        /// SellAddStaffRate, SellAddManagerRate and every field from StallLevelUpT1 on are doubles
        /// that can hold fractions; every other field but boxA is an int.
        /// </summary>
        public double SellAddStaffRate{get;set;}

        public double SellAddManagerRate{get;set;}

        public int SellAddSellTime{get;set;}

        public int CarShowA{get;set;}

        public int CarShowB{get;set;}

        public int FullPower{get;set;}

        public int RedPacketCount{get;set;}

        public int powerHourAdd{get;set;}

        public int stalllevelUP1{get;set;}

        public int stalllevelUP2{get;set;}

        public int stalllevelUP3{get;set;}

        public int stalllevelUPMax{get;set;}

        public int hintPointCarShowN{get;set;}

        public int StockRate{get;set;}

        public double StallLevelUpT1{get;set;}

        public double StallLevelUpT2{get;set;}

        public double StallCollectMinT{get;set;}

        public double TipUIAnimaInTime{get;set;}

        public double TipUIAnimaOutTime{get;set;}

        public double TipUIAnimaStayTime{get;set;}

    }
}
