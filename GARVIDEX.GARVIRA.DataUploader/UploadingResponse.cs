/*
 * Carries an upload's outcome as a status and a message, both set and read with no checks.
 */
using System;
using GARVIDEX.GARVIRA.DataUploader.ReturnValues;

namespace GARVIDEX.GARVIRA.DataUploader
{
	public class UploadingResponse
	{
		private UploadingResponseStatus status;
		private String message;

		public UploadingResponseStatus Status
		{
			set { status = value; }
			get { return status; }
		}

		/// <summary>
		/// Null until assigned; any string, including null, is accepted.
		/// </summary>
		public String Message
		{
			set { message = value; }
			get { return message; }
		}
	}
}
