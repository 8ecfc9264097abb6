/*
 * Turns a playback exception into a PlaybackError carrying a numeric code, a localized message and
 * a reinitialize flag. GetErrorCode picks the code by checking, in a fixed order, the exception
 * message, its type and the type of its Cause. The DRM, crypto and codec branches use helpers that
 * branch on the device API level captured at construction. The type table is the fallback, and any
 * unmatched exception becomes 199.
 */
using Android.Media;
using Android.Net;
using Android.OS;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Drm;
using Com.Google.Android.Exoplayer2.Mediacodec;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Upstream.Cache;
using Com.Google.Android.Exoplayer2.Util;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Java.IO;
using Java.Lang;
using Java.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using Exception = Java.Lang.Exception;

namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
	/// <summary>
	/// Provides Droid device-dependent error messages and codes.
	/// </summary>
	public class DroidErrorParser : IErrorParser
	{
		#region {Fields}

		/// <summary>
		/// Counts code 164 results for the lifetime of this parser. Only the first
		/// RenewDrmAttemptsLimit of them ask for reinitialization.
		/// </summary>
		private int renewDrmAttemptsCounter;
		private const int RenewDrmAttemptsLimit = 3;
		private readonly IStringsService stringsService;
		private readonly Android.OS.BuildVersionCodes SDK_INT;

		/// <summary>
		/// Lookup uses the exact runtime type, so a subclass of a listed type is not matched and
		/// ends up as 199.
		/// </summary>
		private readonly Dictionary<Type, int> errorCodes = new Dictionary<Type, int>()
		{
			{ typeof(UnknownHostException),                                 503 },
			{ typeof(SocketTimeoutException),                               408 },
			{ typeof(MediaCodecRenderer.DecoderInitializationException),    143 },
			{ typeof(FileNotFoundException),                                121 },
			{ typeof(MalformedURLException),                                122 },
			{ typeof(ParserException),                                      123 },
			{ typeof(ExoPlaybackException),                                 124 },
			{ typeof(AudioSinkInitializationException),                     125 },
			{ typeof(AudioSinkWriteException),                              126 },
			{ typeof(DefaultAudioSink.InvalidAudioTrackTimestampException), 127 },
			{ typeof(KeysExpiredException),                                 128 },
			{ typeof(NotProvisionedException),                              129 },
			{ typeof(DeniedByServerException),                              130 },
			{ typeof(BehindLiveWindowException),                            131 },
			{ typeof(UnrecognizedInputFormatException),                     132 },
			{ typeof(UnsupportedEncodingException),                         133 },
			{ typeof(MissingFieldException),                                134 },
			{ typeof(CacheDataSink.CacheDataSinkException),                 135 },
			{ typeof(AssetDataSource.AssetDataSourceException),             136 },
			{ typeof(ContentDataSource.ContentDataSourceException),         137 },
			{ typeof(FileDataSource.FileDataSourceException),               138 },
			{ typeof(Loader.UnexpectedLoaderException),                     139 },
			{ typeof(PriorityTaskManager.PriorityTooLowException),          140 },
			{ typeof(UdpDataSource.UdpDataSourceException),                 141 },
			{ typeof(MediaCodecUtil.DecoderQueryException),                 142 },
		};

		#endregion

		#region {Constructors}

		/// <summary>
		/// <see cref="DroidErrorParser"/> constructor.
		/// </summary>
		/// <param name="stringsService"></param>
		public DroidErrorParser(IStringsService stringsService)
		{
			SDK_INT = Build.VERSION.SdkInt;
			this.stringsService = stringsService;
		}

		#endregion

		#region {Methods.Public}

		/// <summary>
		/// Parses an exception to <see cref="PlaybackError"/> class containing device-dependent error message and code.
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public PlaybackError Parse(object e)
		{
			PlaybackError playbackError = new PlaybackError();

			// Anything that is not a Java exception, including null, returns an empty
			// PlaybackError.
			Exception exception = e as Exception;
			if (exception == null)
			{
				return playbackError;
			}

			int code = GetErrorCode(exception);

			// Code 131 comes from BehindLiveWindowException in the table and always asks for
			// reinitialization.
			bool shouldReinitializePlayback = code == 131;

			if (code == 164 && renewDrmAttemptsCounter < RenewDrmAttemptsLimit)
			{
				renewDrmAttemptsCounter++;
				shouldReinitializePlayback = true;
			}

			// For example, code 124 uses key "sdk.exoError124" followed by " (-124)". Codes 503
			// and 198 replace this with their own keys and no code suffix.
			string errorMessage = stringsService.Format("sdk.exoError" + code) + " (-" + Integer.ToString(code) + ")";
			if (code == 503) errorMessage = stringsService.Format("sdk.http503");
			if (code == 198) errorMessage = stringsService.Format("sdk.noInternetConnection");

			playbackError.Code = code;
			playbackError.Exception = exception;
			// The empty-string fallback covers a null returned from Format on the 503 and 198
			// paths.
			playbackError.Message = errorMessage ?? string.Empty;
			playbackError.ShouldReinitializePlayback = shouldReinitializePlayback;

			return playbackError;
		}

		#endregion

		#region {Methods.Private}

		/// <summary>
		/// Gets error code depending on Droid device that runs the application.
		/// </summary>
		int GetErrorCode(Exception e)
		{
			int code = 0;

			#region {Networking.Exceptions}

			// Message text is checked first, so an "Unable to connect" message yields 198 whatever
			// the exception type.
			if (e.Message?.Contains("Unable to connect") == true)
				return 198;

			#endregion

			#region {DRM.Exceptions}

			// Catch drm exception
			if (e is UnsupportedDrmException)
			{
				code = this.HandleUnsupportedDrmException(e as UnsupportedDrmException);
			}

			// Catch codec exception
			else if (e is Android.Media.MediaCodec.CodecException)
			{
				code = this.HandleCodecException(e as Android.Media.MediaCodec.CodecException);
			}

			// Catch crypto exception
			else if (e.Cause is MediaCodec.CryptoException)
			{
				code = this.HandleCryptoException(e.Cause as MediaCodec.CryptoException);
			}

			// Catch http data source invalid response code exception
			else if (e.Cause is HttpDataSourceInvalidResponseCodeException)
			{
				// Any cause of this type yields 156, and the message is not part of the result.
				string message = e.Cause.LocalizedMessage;

				try
				{
					message.Replace("[^0-9]+", "");
					code = 156;
				}
				catch (Exception)
				{
					code = 156;
				}
			}

			// Catch illegal state exception
			else if (e.Cause is IllegalStateException && !(e.Cause is Android.Media.MediaCodec.CodecException))
			{
				if ((e.Cause as IllegalStateException).Message != null)
					code = 151;
				else
					code = 152;
			}

			// Catch codec exception
			else if (e.Cause is Android.Media.MediaCodec.CodecException)
			{
				code = this.HandleCodecException(e.Cause as Android.Media.MediaCodec.CodecException);
			}

			// Catch invalid response code exception
			else if (e is HttpDataSourceInvalidResponseCodeException)
			{
				// This uses the HTTP response code itself, e.g. 404 or 500, as the error code.
				code = (e as HttpDataSourceInvalidResponseCodeException).ResponseCode;
			}

			#endregion

			else if (e.Cause != null)
				errorCodes.TryGetValue(e.Cause.GetType(), out code);
			else
				errorCodes.TryGetValue(e.GetType(), out code);

			// TryGetValue leaves 0 on a miss, and 0 is reported as 199.
			if (code == 0)
				return 199;

			return code;
		}

		/// <summary>
		/// Handles unsupported DRM exception.
		/// </summary>
		int HandleUnsupportedDrmException(UnsupportedDrmException unsupportedDrmException)
		{
			// API levels below 18 always give 168, whatever the reason.
			if ((int)SDK_INT < 18)
				return 168;
			else if (unsupportedDrmException.Reason == 1) // UnsupportedDrmException.REASON_UNSUPPORTED_SCHEME
				return 166;
			else
				return 167;
		}

		/// <summary>
		/// Handles crypto exception (Android API version > 16).
		/// </summary>
		int HandleCryptoException(MediaCodec.CryptoException cryptoException)
		{
			// On API 16 and below, every crypto error gives 165.
			if ((int)SDK_INT > 16)
			{
				switch (cryptoException.ErrorCode)
				{
					case MediaCodecCryptoErrorType.InsufficientOutputProtection: // MediaCodec.CRYPTO_ERROR_INSUFFICIENT_OUTPUT_PROTECTION
						return 160;

					case MediaCodecCryptoErrorType.KeyExpired: // MediaCodec.CRYPTO_ERROR_KEY_EXPIRED
						return 161;

					case MediaCodecCryptoErrorType.NoKey: // MediaCodec.CRYPTO_ERROR_NO_KEY
						return 162;

					case MediaCodecCryptoErrorType.ResourceBusy: // MediaCodec.CRYPTO_ERROR_RESOURCE_BUSY
						return 163;

					case MediaCodecCryptoErrorType.SessionNotOpened: // MediaCodec.CRYPTO_ERROR_SESSION_NOT_OPENED
						// 164 is the code that Parse retries with reinitialization up to three
						// times.
						return 164;

					default:
						return 165;
				}
			}
			else
				return 165;
		}

		/// <summary>
		/// Handles codec exception (Android API version >= 23).
		/// </summary>
		int HandleCodecException(Android.Media.MediaCodec.CodecException codecException)
		{
			// Below API 23, every codec error gives 155.
			if ((int)SDK_INT >= 23)
			{
				switch (codecException.ErrorCode)
				{
					case MediaCodecErrorCode.InsufficientResource: // CodecException.ERROR_INSUFFICIENT_RESOURCE
						return 153;

					case MediaCodecErrorCode.Reclaimed: // CodecException.ERROR_RECLAIMED
						return 154;

					default:
						return 155;
				}
			}
			else
				return 155;
		}

		#endregion
	}
}
