/*
 * One row of the audio table, loaded by ConfigMgr into dicAudio and kept there unchanged.
 */
using GameFramework;

namespace Proj_CarFactory {
    public class AudioConfig : BaseConfig {


        /// <summary>
        /// The row's identity is the int id, boxed to object.
        /// </summary>
        public override object UniqueID => id;

        public int id{get;set;}

        public int VoiceType{get;set;}

        public int Atype{get;set;}

        public int Ptype{get;set;}

        public int StartTime{get;set;}

        public int EndTime{get;set;}

        public int Vol{get;set;}

        public string ResPath{get;set;}

    }
}
