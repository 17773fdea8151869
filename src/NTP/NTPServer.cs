/*
 * Gets the current UTC time from a list of public time servers, reading the plain-text daytime
 * service on TCP port 13. GetUtcNow tries each host in order inside Network.Dispatch.Async until
 * one returns a parsable line, then hands the outcome to the callback through
 * Network.Dispatch.OnMain. On success the callback gets the time and an empty error; if every host
 * fails it gets DateTime.MinValue and the last host's error.
 */
using RalmeNex.Utils;
using System;
using System.IO;
using System.Net.Sockets;

namespace RalmeNex.NTP
{
	internal class NTPServer
	{
		private static string[] hosts=new string[]
		{
			"time.nist.gov",
			"time-b.nist.gov",
			"time-a.nist.gov",
			"nist1-ny.ustiming.org",
			"nist1-chi.ustiming.org",
			"ntp-nist.ldsbc.edu",
			"nist1-la.ustiming.org",
			"time-a.timefreq.bldrdoc.gov",
			"time-b.timefreq.bldrdoc.gov",
			"time-c.timefreq.bldrdoc.gov",
			"utcnist.colorado.edu",
			"nist1.datum.com",
			"nist1.nyc.certifiedtime.com",
			"nist1.sjc.certifiedtime.com"
		};

		private static int port=13;

		private NTPServer()
		{
		}

		public static void GetUtcNow(Action<DateTime,string> callback)
		{
			DateTime resultDate=DateTime.MinValue;
			string resultError=string.Empty;
			Network.Dispatch.Async(delegate
			{
				TcpClient client=null;
				NetworkStream networkStream=null;
				StreamReader streamReader=null;
				for(int i=0;i<NTPServer.hosts.Length;i++)
				{
					string host=NTPServer.hosts[i];
					try
					{
						// These two timeouts are in milliseconds; the connect wait and the stream
						// ReadTimeout below set their own limits.
						client=new TcpClient
						{
							SendTimeout=20,
							ReceiveTimeout=60
						};
						IAsyncResult result=client.BeginConnect(host,NTPServer.port,null,null);
						if(!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10.0)))
						{
							throw new TimeoutException("failed to connect");
						}
						networkStream=client.GetStream();
						networkStream.ReadTimeout=5000;
						streamReader=new StreamReader(networkStream);
						// ReadToEnd returns only once the server closes the connection; a read
						// exceeding the 5000 ms timeout throws, and the loop moves on to the next
						// host.
						string text=streamReader.ReadToEnd();
						// Fixed-width offsets: index 0 is skipped and the date and time fields sit
						// at 1 to 23. The length check keeps the marker at 38 to 46 in range, and
						// a failed int.Parse counts as a failed host.
						if(text.Length>47&&text.Substring(38,9).Equals("UTC(NIST)"))
						{
							int modifiedJulianDay=int.Parse(text.Substring(1,5));
							int year=int.Parse(text.Substring(7,2));
							int month=int.Parse(text.Substring(10,2));
							int day=int.Parse(text.Substring(13,2));
							int hour=int.Parse(text.Substring(16,2));
							int minute=int.Parse(text.Substring(19,2));
							int second=int.Parse(text.Substring(22,2));
							// Modified Julian Day 51544 is 1 Jan 2000, so it and the days after it
							// take the 2000s and earlier ones the 1900s.
							if(modifiedJulianDay>=51544)
							{
								year+=2000;
							}
							else
							{
								year+=1900;
							}
							// No DateTimeKind is passed, so Kind is Unspecified even though the
							// fields are UTC.
							resultDate=new DateTime(year,month,day,hour,minute,second);
							resultError=string.Empty;
						}
						else
						{
							throw new Exception("Unknown format: "+text);
						}
					}
					catch(Exception ex)
					{
						resultError="Get NTP Time Failed: "+ex.Message;
					}
					finally
					{
						if(client!=null)
						{
							client.Close();
							client=null;
						}
						if(networkStream!=null)
						{
							networkStream.Close();
							networkStream=null;
						}
						if(streamReader!=null)
						{
							streamReader.Close();
							streamReader=null;
						}
					}
					// The error is empty only after a successful parse, which ends the loop; a
					// failure's message stays until the next host overwrites it.
					if(string.IsNullOrEmpty(resultError))
					{
						break;
					}
				}
				Network.Dispatch.OnMain(delegate
				{
					if(callback!=null)
					{
						callback(resultDate,resultError);
					}
				});
			});
		}
	}
}
