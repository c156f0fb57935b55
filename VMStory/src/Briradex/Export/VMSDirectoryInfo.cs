using System;
using System.IO;

namespace Briradex.Export
{
	internal class VMSDirectoryInfo
	{
		const double			Flag = 100.0;

		public const double		KB = 1024.0;
		public const double		MB = 1048576; 
		public const double		GB = 1073741824; 
		public const double		TB = 1099511627776;

		#region Get Drive Info
		#region Get information from drives

		private VMSDirectoryInfo()
		{

		}
		/// <summary>
		/// Returns 0 for a drive that is not ready or when any step throws, so 0 means both "empty"
		/// and "unknown".
		/// </summary>
		public static double MGetDiskTotalSize(string path)
		{
			double		nTotalByteSize = 0;

			try
			{
				if( !DiskInfoManager.IsUncPath(path) )	
				{// local drive
				
					DriveInfo drive = new DriveInfo (path); 

					if( drive.IsReady )	// format ready
						nTotalByteSize = drive.TotalSize;	
					else				// format not ready, unknown		
						nTotalByteSize = 0;					
				}
				else
				{// UNC path
				
					long	nAvailable, nTotal, nFree;
					nAvailable = nTotal = nFree = 0;

					// nAvailable : limit with quota
					// nFree		 : unlimit with quota				
					DiskInfoManager.GetDiskFreeSpaceEx(path, out nAvailable, out nTotal, out nFree);  

					// Total comes from GetDiskFreeSpaceEx for UNC paths because DriveInfo is not
					// used for them here.
					nTotalByteSize	= nTotal;	
				}	
			}
			catch
			{
				
				nTotalByteSize		= 0;
			}

			return nTotalByteSize;
		}

		public static double MGetDiskTotalFreeSpace(string path)
		{
			double		nFreeByteSize = 0;

			try
			{
				// Local drives use DriveInfo, UNC paths use GetDiskFreeSpaceEx; any exception
				// yields 0.
				if( DiskInfoManager.IsUncPath(path) )
				{// UNC path
					long	nAvailable, nTotal, nFree;
					DiskInfoManager.GetDiskFreeSpaceEx(path, out nAvailable, out nTotal, out nFree);
					return nFree;
				}

				DriveInfo drive = new DriveInfo (path);

				if( drive.IsReady )	// format ready
				{
					nFreeByteSize = drive.TotalFreeSpace;
				}
				else
				{// un format drive
				
					nFreeByteSize = 0;
				}
			}
			catch
			{
				nFreeByteSize	= 0;
			}

			return nFreeByteSize;
		}

		public static double MGetDiskAvailableFreeSpace(string path)
		{
			double		nFreeByteSize = 0;

			try
			{
							
				// ready local drive
				if( !DiskInfoManager.IsUncPath(path) )
				{
					DriveInfo drive = new DriveInfo (path); 

					if( drive.IsReady )	// format ready
					{
						nFreeByteSize = drive.TotalFreeSpace;
					}
				}
				else
				{// UNC path
				
					long	nAvailable, nTotal, nFree;
					nAvailable = nTotal = nFree = 0;

					// nAvailable : limit with quota
					// nFree		 : unlimit with quota				
					DiskInfoManager.GetDiskFreeSpaceEx(path, out nAvailable, out nTotal, out nFree);  
	
					// Uses the free count that ignores quota, not the quota-limited available
					// count.
					nFreeByteSize	= nFree;
				}
			}
			catch
			{
				// un ready target drive, has network problem, etc.
			}
			
			return nFreeByteSize;			
		}

		#region 용량수치변환함수
		public static double ConvertToTB(double dByte)
		{
			double dTB = dByte / TB;
			double nResult = 0;
			try
			{				
				nResult = Math.Round(dTB, 1);
				// Values above 100 lose the decimal: 1.5 TB stays 1.5, 150.26 becomes 150.
				if(nResult > Flag)nResult = Math.Round(nResult); //소숫점 이하 무시
				return nResult;
			}
			catch
			{
				return nResult;
			}
		}

		/// <summary>
		/// GB 단에서 소수점 이하 자릿수 Off(<see cref="Math.Ceiling(double)"/>)
		/// </summary>
		public static double ConvertToGB(double dByte)
		{
			double dGB = dByte / GB;
			double nResult = 0;
			try
			{
                // Rounds up to one decimal: 1.01 GB becomes 10.1, ceiling 11, then 1.1; values
                // over 100 are ceiled to whole numbers.
                dGB *= 10.0;
                nResult = Math.Ceiling(dGB);
                nResult /= 10.0;
				if(nResult > Flag)nResult = Math.Ceiling(nResult);
				return nResult;
			}
			catch
			{
				return nResult;
			}
		}

		/// <summary>
		/// GB 단에서 소수점 이하 자릿수 Off(<see cref="Math.Floor(double)"/>)
		/// </summary>
		public static double ConvertToGBReduce(double dByte)
		{
			double dGB = dByte / GB;
			double nResult = 0;
			try
			{
                // Rounds down to one decimal: 1.09 GB becomes 10.9, floor 10, then 1.0, so free
                // space is never overstated.
                dGB *= 10.0;
                nResult = Math.Floor(dGB);
                nResult /= 10.0;
				if(nResult > Flag)nResult = Math.Floor(nResult);
				return nResult;
			}
			catch
			{
				return nResult;
			}
		}

		public static double ConvertToMB(double dByte)
		{
			double dMB = dByte / MB;
			double nResult = 0;
			try
			{				
				// 1572864 bytes gives 1.5 MB; results above 100 drop the decimal.
				nResult = Math.Round(dMB, 1);
				if(nResult > Flag)nResult = Math.Round(nResult);
				return nResult;
			}
			catch
			{
				return nResult;
			}
		}

		public static double ConvertToKB(double dByte)
		{
			double dKB = dByte / KB;
			double nResult = 0;
			try
			{				
				nResult = Math.Round(dKB, 1);
				if(nResult > Flag)nResult = Math.Round(nResult);
				return nResult;
			}
			catch
			{
				return nResult;
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
