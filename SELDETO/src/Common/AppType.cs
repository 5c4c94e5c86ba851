using System;

namespace SELDETO.Common
{
    [Flags]
    public enum AppType
    {
        Ios = 1,
        Android = 2,
        Learner = 4,
        Training = 8,
        IosLearner = Ios + Learner,
        IosTraining = Ios + Training,

        AndroidLearner = Android + Learner,
        androidTraining = Android + Training,


        /// <summary>
        /// The heartsaver app.
        /// </summary>
        Heartsaver = 256,

        /// <summary>
        /// The cadermInteractive app
        /// </summary>
        CadermInteractive = 512,
        /// <summary>
        /// The DARE app
        /// </summary>
        DAREInstructor = 1024
    }
}
