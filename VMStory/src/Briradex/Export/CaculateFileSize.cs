/*
 * Estimates an export file's size from a duration and an encoding format. Each static method picks
 * a video rate constant from its quality enum, adds that format's fixed audio rate, multiplies by
 * the duration and divides by MESC. The methods share no state and can be called in any order. In
 * the three methods that switch on quality, a value with no matching case returns 0.
 */
namespace Briradex.Export
{
    class CaculateFileSize
    {
		#region Const

		/// <summary>
		/// Divisor applied after the duration is multiplied by the summed rates, which scales the
		/// duration down by 1000. The division runs in double arithmetic because the left operand
		/// is already a double.
		/// </summary>
		private const uint MESC = 1000;

		//MPEG-2高画質設定
		private const uint MPEG2_VIDEO_SIXMBPS = 625000;
		private const uint MPEG2_VIDEO_NINEMBPS = 1000000;
		private const uint MPEG2_VIDEO_THREEEMBPS = 312500;
		private const uint MPEG2_AUDIO_STANDER = 32000;

        //MPEG-4 AVC/H.264高画質設定Ver2
		private const uint MPEG4_VIDEO_HIGHT = 96000;
		private const uint MPEG4_VIDEO_LOW = 48000;

        //MPEG-4 AVC/H.264高画質設定Ver3
		private const uint MPEG4_VIDEO_15M = 1875000;
		private const uint MPEG4_VIDEO_9M = 1125000;
		private const uint MPEG4_VIDEO_3M = 375000;
		private const uint MPEG4_AUDIO_STANDER = 16000;


		//HDV1080i高画質設定
		private const uint HDV1080i_VIDEO_STANDER = 3125000;
		private const uint HDV1080i_AUDIO_STANDER = 48000;

		//AVCHD1080i高画質設定
		private const uint AVCHD1080_VIDEO_24M = 3000000;
		private const uint AVCHD1080_VIDEO_16M = 2000000;
		private const uint AVCHD1080_VIDEO_14M = 1750000;
		private const uint AVCHD1080_VIDEO_9M = 1125000;
		private const uint AVCHD1080_VIDEO_7M = 875000;
		private const uint AVCHD1080_VIDEO_5M = 625000;
		private const uint AVCHD1080_AUDIO_STANDER = 32000;

		#endregion

		/// <summary>
		/// The private constructor prevents instances, since every member is static.
		/// </summary>
		private CaculateFileSize()
		{
		}

		/// <summary>
		/// ファイルのビデオオーディオサイズ
		/// </summary>
		/// <param name="videoQuality">画質</param>
		/// <returns>ビットレート合計</returns>
		public static double ConvertToMpeg2(MPEG2Videoquality videoQuality, double millsec)
		{
			// Stays 0 for a quality value with no case below, so the caller gets 0 rather than an
			// exception.
			double fileMemory = 0;
			switch (videoQuality)
			{
				case MPEG2Videoquality.NINEMBPS:
					// Example: a millsec of 2000 gives 2000 * (1000000 + 32000) / 1000 = 2064000.
					// The uint sum is widened to double, so fractional durations are kept.
					fileMemory = millsec * (MPEG2_VIDEO_NINEMBPS + MPEG2_AUDIO_STANDER) / MESC;
					break;
				case MPEG2Videoquality.SIXMBPS:
					fileMemory = millsec * (MPEG2_VIDEO_SIXMBPS + MPEG2_AUDIO_STANDER) / MESC;
					break;
				case MPEG2Videoquality.THREEEMBPS:
					fileMemory = millsec * (MPEG2_VIDEO_THREEEMBPS + MPEG2_AUDIO_STANDER) / MESC;
					break;
			}

			return fileMemory;
		}

		/// <summary>
		/// ファイルのビデオオーディオサイズ
		/// </summary>
		/// <param name="videoQuality">画質</param>
		/// <returns>ビットレート合計</returns>
		public static double ConvertToMpeg4(MPEG4Videoquality videoQuality, double millsec)
		{
			double fileMemory = 0;
			switch (videoQuality)
			{
				case MPEG4Videoquality.HIGHT:
					// Same formula, with MPEG4_AUDIO_STANDER added to whichever of the five video
					// constants the quality selects.
					fileMemory = millsec * (MPEG4_VIDEO_HIGHT + MPEG4_AUDIO_STANDER) / MESC;
					break;
				case MPEG4Videoquality.LOW:
					fileMemory = millsec * (MPEG4_VIDEO_LOW + MPEG4_AUDIO_STANDER) / MESC;
					break;
				case MPEG4Videoquality.AVC_HP_15M:	//AVC/MP4 High Profile/15 Mbps
					fileMemory = millsec * (MPEG4_VIDEO_15M + MPEG4_AUDIO_STANDER) / MESC;
					break;
				case MPEG4Videoquality.AVC_MP_9M:	//AVC/MP4 Main Profile/9 Mbps
					fileMemory = millsec * (MPEG4_VIDEO_9M + MPEG4_AUDIO_STANDER) / MESC;
					break;
				case MPEG4Videoquality.AVC_MP_3M:	//AVC/MP4 Main Profile/3 Mbps
					fileMemory = millsec * (MPEG4_VIDEO_3M + MPEG4_AUDIO_STANDER) / MESC;
					break;
			}

			return fileMemory;
		}
		
		/// <summary>
		/// ファイルのビデオオーディオサイズ
		/// </summary>
		/// <returns>ビットレート合計</returns>
		public static double ConvertToHDV1080i(double millsec)
		{
			double fileMemory = 0;
			// Takes no quality argument and uses one fixed video rate plus the HDV audio rate; for
			// example, 1000 gives 3173000.
			fileMemory = millsec * (HDV1080i_VIDEO_STANDER + HDV1080i_AUDIO_STANDER) / MESC;
			return fileMemory;
		}

		/// <summary>
		/// ファイルのビデオオーディオサイズ
		/// </summary>
		/// <param name="videoQuality">画質</param>
		/// <returns>ビットレート合計</returns>
		public static double ConvertToAVCHD1080i(AVCHD1080iVideoquality videoQuality, double millsec)
		{
			double fileMemory = 0;
			switch (videoQuality)
			{
				// Six cases map to the AVCHD1080 video constants from 5M to 24M, each plus the
				// same audio rate. For example, HP24 with 500 gives 500 * 3032000 / 1000 =
				// 1516000.
				case AVCHD1080iVideoquality.HP5:
					fileMemory = millsec * (AVCHD1080_VIDEO_5M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
				case AVCHD1080iVideoquality.HP7:
					fileMemory = millsec * (AVCHD1080_VIDEO_7M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
				case AVCHD1080iVideoquality.HP9:
					fileMemory = millsec * (AVCHD1080_VIDEO_9M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
				case AVCHD1080iVideoquality.HP14:
					fileMemory = millsec * (AVCHD1080_VIDEO_14M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
				case AVCHD1080iVideoquality.HP16:
					fileMemory = millsec * (AVCHD1080_VIDEO_16M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
				case AVCHD1080iVideoquality.HP24:
					fileMemory = millsec * (AVCHD1080_VIDEO_24M + AVCHD1080_AUDIO_STANDER) / MESC;
					break;
			}

			return fileMemory;
		}
    }
}
