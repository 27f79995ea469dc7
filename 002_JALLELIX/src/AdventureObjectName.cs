/*
 * IDs for the adventure screen's objects. Each widget's parts sit just above a base value: Message
 * is 1000, its image 1001, its text 1002. Related widgets share a thousands block.
 */
namespace JALLELIX
{
	public static class AdventureObjectName
	{
		public const int RootPanel = 1;
		public const int BG_Image = 2;
		public const int Chr_Live2D_1_Image = 100;
		public const int Chr_Live2D_2_Image = 200;
		public const int Chr_NGUI_1_Image = 500;
		public const int Chr_NGUI_2_Image = 600;
		public const int Name = 1100;
		public const int Name_Image = 1101;
		public const int Name_Text = 1102;
		/// <summary>
		/// Message_Prompt takes 1004, so 1003 has no constant in the Message group.
		/// </summary>
		public const int Message = 1000;
		public const int Message_Image = 1001;
		public const int Message_Text = 1002;
		public const int Message_Prompt = 1004;
		public const int HideButton = 1300;
		public const int HideButton_Image = 1301;
		public const int Location = 1200;
		public const int Location_Image = 1201;
		public const int Location_Text = 1202;
		/// <summary>
		/// The two buttons begin at 1401. No constant uses 1400.
		/// </summary>
		public const int Home_Button = 1401;
		public const int Skip_Button = 1402;
		/// <summary>
		/// The four choices step by 100 from 2000. SelectN is 2000 + (N − 1) × 100, with Window at
		/// +1 and Text at +2, so Select3 gives 2200, 2201 and 2202.
		/// </summary>
		public const int Select1 = 2000;
		public const int Select1_Window = 2001;
		public const int Select1_Text = 2002;
		public const int Select2 = 2100;
		public const int Select2_Window = 2101;
		public const int Select2_Text = 2102;
		public const int Select3 = 2200;
		public const int Select3_Window = 2201;
		public const int Select3_Text = 2202;
		public const int Select4 = 2300;
		public const int Select4_Window = 2301;
		public const int Select4_Text = 2302;
		public const int GaugeBase = 4000;
		public const int TimerFrame = 4001;
		public const int TimerBar = 4002;
		public const int TouchBase = 5000;
		public const int TouchCaption = 5001;
		public const int TouchIcon = 5002;
		public const int TouchPrompt = 5100;
		public const int HoldIcon = 5101;
		public const int StrokeIcon = 5102;
		public const int RingGauge = 5200;
		public const int EmotionIcon = 7000;
		public const int Fade_Image = 9999;
		public const int Script = 20000;
	}
}
