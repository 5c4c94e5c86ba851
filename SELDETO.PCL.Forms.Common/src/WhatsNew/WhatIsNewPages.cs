/*
 * Builds the carousel entry announcing Little Junior training and returns it typed as object. The
 * title and explanation are literal English text, not localized resources, and the entry uses a
 * fixed image file name.
 */
using SELDETO.PCL.Forms.Common.Carousel;
using SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.WhatsNew
{
    public class WhatIsNewPages
    {
        public static object YouCanTrainWithLittleJuniorSeldeto()
        {
            return new CarouselWhatIsNewModel
            {
                Title = "You can now train with Little Junior SELDETO",
                Explanation = "Activate five initial breaths in settings.",
                ImageName = "LearnerTutorial.png",
            };
        }
    }

}
