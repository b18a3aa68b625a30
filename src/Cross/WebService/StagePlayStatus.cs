/*
 * Tracks one timed play of a stage on a Unity object and reports its outcome to the web service.
 * Play stores the stage id and version, zeroes the clock and hooks Timer into the update delegate,
 * which Unity's per-frame Update invokes. Pause and Resume remove and re-add that hook. The play
 * flag lets only the first Finish or Interruption after a Play proceed. Finish hands the result to
 * the subclass's FinishExecute and then sends a common history row. Interruption sends a
 * stage-play record marked Interruption. Disabling, destroying or quitting calls Interruption, so
 * a play left open at those points is still recorded.
 */
using System;

using UnityEngine;

using LitJson;

namespace Cross.WebService
{
    public abstract class StagePlayStatus : MonoBehaviour
    {
        protected int stageId;
        protected int stageVer;
        /// <summary>
        /// Seconds of unpaused play since Play, summed from Time.deltaTime. It is cast to int when
        /// sent, so 12.9 s is reported as 12.
        /// </summary>
        protected float time;
        /// <summary>
        /// Holds Timer while the clock runs. Finish sets it to null, which stops the clock.
        /// </summary>
        protected Action update;
        /// <summary>
        /// Set when an interruption record has been sent; only Play clears it.
        /// </summary>
        protected bool interruption;
        /// <summary>
        /// True between Play and the first Finish or Interruption. Both return at once while it is
        /// false.
        /// </summary>
        protected bool play;

        public virtual void Play( int stageId, int stageVer )
        {
            this.stageId = stageId;
            this.stageVer = stageVer;
            time = 0f;
            interruption = false;
            // Removing before adding keeps Timer in the delegate once, so calling Play twice does
            // not make time advance at double speed.
            update -= Timer;
            update += Timer;
            play = true;
        }

        void Update()
        {
            if( update != null ) {
                update();
            }
        }

        void Timer()
        {
            time += Time.deltaTime;
        }

        public void Pause()
        {
            // Removing Timer freezes the clock. Removing it when it is absent does nothing, so
            // repeated Pause calls have no further effect.
            update -= Timer;
        }

        public void Resume()
        {
            // Same remove-then-add as Play, so a Resume without a prior Pause leaves Timer
            // registered once.
            update -= Timer;
            update += Timer;
        }

        protected virtual void AddStageHistoryPlay( Service.StageResultType resultType, int? int01, int? int02, int? int03, int? int04, int? int05, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            // Fills stage id, version and elapsed seconds from this object's state, so subclasses
            // pass only the result and five extras.
            Service.AddStageHistoryPlay( stageId, stageVer, (int)time, resultType,
                                         int01, int02, int03, int04, int05,
                                         success, failure, finally_ );
        }

        protected virtual void InsertCommonHistory( string string02, string string03,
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
            // Type 1, with the device id as string01 and stageId and stageVer as int01 and int02,
            // takes the first slots. The caller's values therefore start at string02 and int03.
            Service.InsertCommonHistory( 1, Utility.DeviceId, string02, string03,
                                         stageId, stageVer,
                                         int03, int04, int05, int06, int07, int08, int09, int10,
                                         int11, int12, int13, int14, int15, int16, int17, int18, int19, int20,
                                         int21, int22, int23, int24, int25, int26, int27, int28, int29, int30,
                                         success, failure, finally_ );
        }

        public virtual void Finish( Service.StageResultType resultType, string string02, string string03,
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
            if( !play ) {
                return;
            }
            play = false;
            update = null;

            // Two requests follow: the subclass's stage-play record, then the common history row.
            // The caller's callbacks go to InsertCommonHistory; FinishExecute decides what to do
            // with its own copies.
            FinishExecute( resultType, string02, string03, int03, int04, int05, int06, int07, int08, int09, int10, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_ );
            InsertCommonHistory( string02, string03, int03, int04, int05, int06, int07, int08, int09, int10, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_ );
        }

        public virtual void Interruption()
        {
            if( !play ) {
                return;
            }
            play = false;

            if( interruption ) {
                return;
            }
            interruption = true;

            // Calls Service directly, so an override of AddStageHistoryPlay does not affect this
            // record. Elapsed time is sent with zeros for the extras and no callbacks.
            Service.AddStageHistoryPlay( stageId, stageVer, (int)time, Service.StageResultType.Interruption,
                                         0, 0, 0, 0, 0,
                                         null, null, null );
        }

        protected abstract void FinishExecute( Service.StageResultType resultType, string string02, string string03,
                                       int? int03, int? int04, int? int05,
                                       int? int06, int? int07, int? int08,
                                       int? int09, int? int10, int? int11,
                                       int? int12, int? int13, int? int14,
                                       int? int15, int? int16, int? int17,
                                       int? int18, int? int19, int? int20,
                                       int? int21, int? int22, int? int23,
                                       int? int24, int? int25, int? int26,
                                       int? int27, int? int28, int? int29,
                                       int? int30, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ );

        /// <summary>
        /// Each Unity shutdown path leads to Interruption. Because of the play check, only the
        /// first of them during an open play sends anything.
        /// </summary>
        void OnDestroy()
        {
            Interruption();
        }

        void OnDisable()
        {
            Interruption();
        }

        void OnApplicationQuit()
        {
            Interruption();
        }
    }
}
