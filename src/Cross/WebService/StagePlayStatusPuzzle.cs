/*
 * Turns a puzzle stage's result, score, achievement level, move counts and retry flag into the
 * numbered slots that StagePlayStatus sends. The short Finish packs the named values into the
 * general Finish. Its override expands the result and achievement into 0/1 flags and per-result
 * times before calling the base Finish. FinishExecute then sends the three achievement flags as
 * the stage-play record's extras.
 */
using System;

using UnityEngine;

using LitJson;

namespace Cross.WebService
{
    public class StagePlayStatusPuzzle : StagePlayStatus
    {
        protected override void FinishExecute( Service.StageResultType resultType, string string02, string string03,
                                       int? int03, int? int04, int? int05,
                                       int? int06, int? int07, int? int08,
                                       int? int09, int? int10, int? int11,
                                       int? int12, int? int13, int? int14,
                                       int? int15, int? int16, int? int17,
                                       int? int18, int? int19, int? int20,
                                       int? int21, int? int22, int? int23,
                                       int? int24, int? int25, int? int26,
                                       int? int27, int? int28, int? int29,
                                       int? int30, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            // int11 to int13 hold the achievement flags set by the Finish override, so they become
            // int01 to int03 of the stage-play record. The trailing nulls fill int04, int05 and
            // all three callbacks.
            AddStageHistoryPlay( resultType, int11, int12, int13, null, null, null, null, null );
        }

        public void Finish( Service.StageResultType resultType, int? score, int? achievement, int? usableMove, int? usedMove, bool retry, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            // retry true becomes 1 and false becomes 0. Everything from int08 on is null, and the
            // override overwrites int08 to int16 in any case.
            Finish( resultType, null, null, score, achievement, usableMove, usedMove, retry ? 1 : 0, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, success, failure, finally_ );
        }

        /// <summary>
        /// Values passed for int08 to int16 are replaced by computed ones; only int17 to int30
        /// reach the base unchanged.
        /// </summary>
        public override void Finish( Service.StageResultType resultType, string string02, string string03,
                                     int? score, int? achievement, int? usableMove, int? usedMove, int? retry,
                                     int? int08, int? int09, int? int10,
                                     int? int11, int? int12, int? int13,
                                     int? int14, int? int15, int? int16,
                                     int? int17, int? int18, int? int19,
                                     int? int20, int? int21, int? int22,
                                     int? int23, int? int24, int? int25,
                                     int? int26, int? int27, int? int28,
                                     int? int29, int? int30, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            // One flag per level: achievement 2 gives 0, 1, 0, while null or any value outside 1
            // to 3 gives all zeros.
            int achievement1 = achievement == 1 ? 1 : 0;
            int achievement2 = achievement == 2 ? 1 : 0;
            int achievement3 = achievement == 3 ? 1 : 0;

            int success_ = 0;
            int failure_ = 0;
            int interruption_ = 0;
            int time_ = (int)time;

            int successTime = 0;
            int failureTime = 0;
            int interruptionTime = 0;

            // At most one flag and time pair is set: Failure after 47 s gives failure_ 1 and
            // failureTime 47. None matches no case, so all three stay 0 while time_ still carries
            // the total.
            switch( resultType ) {
            case Service.StageResultType.Success:
                success_ = 1;
                successTime = time_;
                break;

            case Service.StageResultType.Failure:
                failure_ = 1;
                failureTime = time_;
                break;

            case Service.StageResultType.Interruption:
                interruption_ = 1;
                interruptionTime = time_;
                break;
            }
            // Slots sent: int03 to int05 are the result flags, int06 is the total time, int07 to
            // int09 are the per-result times, and int10 is the score. int11 to int13 are the
            // achievement flags, int14 is retry, int15 is usableMove and int16 is usedMove.
            base.Finish( resultType, string02, string03, success_, failure_, interruption_, time_, successTime, failureTime, interruptionTime, score, achievement1, achievement2, achievement3, retry, usableMove, usedMove, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_ );
        }
    }
}
