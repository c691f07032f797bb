/*
 * Run-length encodes a string as pairs of a character and a count digit, and expands such pairs
 * back.
 */
using UnityEngine;
using System;
using System.Text;
namespace Draretec
{
	public class CompressOperation
	{
		//压缩数据
		public static string CompressString(string str)
		{
			StringBuilder sb=new StringBuilder();
			
			int runLength=1;
			// Outer whitespace is dropped. The added space flushes the last run and is never
			// emitted: "aaab" gives "a3b1", and empty input gives empty.
			str=str.Trim()+" ";
			for(int i=0;i<str.Length-1;i++){
				if(str[i+1]==str[i])
				{
					runLength++;
					         
					// Runs cap at 15, written as char 63, so 16 'a's become a 15 pair plus a 1
					// pair.
					if(runLength>15)
					{
						sb.Append(str[i]);
						sb.Append((char)(48+15));
						runLength=1;
					}
					
				}else{
					sb.Append(str[i]);
					sb.Append((char)(48+runLength));
					runLength=1;
				}
			}
			
			
			return sb.ToString();
			
			
		}
		/// <summary>
		/// 解压缩
		/// </summary>
		/// <returns>
		/// The string.
		/// </returns>
		/// <param name='str'>
		/// String.
		/// </param>
		public static string ExtractString(string str)
		{
			StringBuilder sb=new StringBuilder();
			for(int i=0;i<str.Length;i=i+2)
			{
				char letter=str[i];
				// Odd-length input throws when i+1 passes the end.
				int runLength=str[i+1]-48;
				for(int j=0;j<runLength;j++)
				{
					sb.Append(letter);
				}
				
			}
			return sb.ToString();
		}
	}
}
