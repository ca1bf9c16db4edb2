namespace ALVEVAN.Weather
{
	/// <summary>
	/// Summary description for Sky.
	/// </summary>
	public class Sky
	{
		/// <summary>
		/// Gets or sets the sky condition text.
		/// </summary>
		public string SkyCondition{get; set; }

		/// <summary>
		/// Gets or sets the sky/weather condition code.
		/// </summary>
		/// <value>The sky code.</value>
		public int SkyCode{get; set; }

		/// <summary>
		/// Gets or sets the sky image source.
		/// </summary>
		/// <value>The sky image source.</value>
		public string SkyImageSource{get; set; }
	}
}
