/*
 * One row of the guide table, keyed by id and loaded into ConfigMgr.dicGuide with no further
 * processing.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class GuideConfig : BaseConfig {


        public override object UniqueID => id;

        public int id{get;set;}

        public int guideList{get;set;}

        public int isFocus{get;set;}

        public int eGuideType{get;set;}

        public int openType{get;set;}

        public int openArgs1{get;set;}

        public string openArgs2{get;set;}

        /// <summary>
        /// dialogPos, fingerPos and arrowId are arrays read straight from the row; nothing here
        /// checks their lengths.
        /// </summary>
        public int[] dialogPos{get;set;}

        public Lang dialogContent{get;set;}

        public int[] fingerPos{get;set;}

        public int overType{get;set;}

        public string overArgs1{get;set;}

        public int[] arrowId{get;set;}

    }
}
