namespace SELDETO.PCL.Common
{
    public interface IBaseCompressionActivity
    {
        /// <summary>
        /// Initialize platform specific characteristics
        /// </summary>
        void InitializeCharacteristics();

        /// <summary>
        /// Attach platform specific event handlers
        /// </summary>
        void AttachEventhandlers();

		/// <summary>
		/// Creates button specific items, such as labels and click events
		/// </summary>
		void InitializeButtons();

		/// <summary>
		/// Resets session to zero
		/// </summary>
		void ResetSession();

		/// <summary>
		/// Shows the platform version of overlay
		/// </summary>
		void ShowOverlay();
		void HideOverlay();

        void Finish();
    }
}
