/*
 * Holds one consent entry: its definition fields, its group, the user's chosen value, and when and
 * from where it last changed. Every setter returns early when the new value equals the current
 * one, so subscribers only hear real changes. ShallowCopy produces a separate instance with the
 * same field values, which callers can edit without changing the original's properties.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Video.Agreements;

namespace Belberel.Sdk.Abstractions.Models
{
	public class AgreementModel : BaseModel
	{
		private string agreementTranslatedText;
		private bool agreementValue;
		private string definitionCodename;
		private string definitionDocumentUrl;
		private string definitionDocumentUrlDescription;
		private string definitionExternalId;
		private int definitionId;
		private string definitionName;
		private AgreementRule definitionRule;
		private string definitionText;
		private AgreementType definitionType;
		private string groupCodename;
		private string groupName;
		private DateTimeOffset? lastChangeDate;
		private string lastChangeIp;

		public string DefinitionCodename
		{
			get => definitionCodename;
			set
			{
				// Ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
				// change and notifies. Null and an empty string are also treated as different
				// values.
				if (string.Equals(definitionCodename, value, StringComparison.Ordinal))
					return;

				definitionCodename = value;
				OnPropertyChanged();
			}
		}

		public string DefinitionDocumentUrl
		{
			get => definitionDocumentUrl;
			set
			{
				if (string.Equals(definitionDocumentUrl, value, StringComparison.Ordinal))
					return;

				definitionDocumentUrl = value;
				OnPropertyChanged();
			}
		}

		public string DefinitionDocumentUrlDescription
		{
			get => definitionDocumentUrlDescription;
			set
			{
				if (string.Equals(definitionDocumentUrlDescription, value, StringComparison.Ordinal))
					return;

				definitionDocumentUrlDescription = value;
				OnPropertyChanged();
			}
		}

		public string DefinitionExternalId
		{
			get => definitionExternalId;
			set
			{
				if (string.Equals(definitionExternalId, value, StringComparison.Ordinal))
					return;

				definitionExternalId = value;
				OnPropertyChanged();
			}
		}

		public int DefinitionId
		{
			get => definitionId;
			set
			{
				// This compares the int by value. A new instance starts at 0, so assigning 0 first
				// raises nothing.
				if (definitionId == value)
					return;

				definitionId = value;
				OnPropertyChanged();
			}
		}

		public string DefinitionName
		{
			get => definitionName;
			set
			{
				if (string.Equals(definitionName, value, StringComparison.Ordinal))
					return;

				definitionName = value;
				OnPropertyChanged();
			}
		}

		public AgreementRule DefinitionRule
		{
			get => definitionRule;
			set
			{
				if (definitionRule == value)
					return;

				definitionRule = value;
				OnPropertyChanged();
			}
		}

		public string DefinitionText
		{
			get => definitionText;
			set
			{
				if (string.Equals(definitionText, value, StringComparison.Ordinal))
					return;

				definitionText = value;
				OnPropertyChanged();
			}
		}

		public AgreementType DefinitionType
		{
			get => definitionType;
			set
			{
				if (definitionType == value)
					return;

				definitionType = value;
				OnPropertyChanged();
			}
		}

		public string GroupCodename
		{
			get => groupCodename;
			set
			{
				if (string.Equals(groupCodename, value, StringComparison.Ordinal))
					return;

				groupCodename = value;
				OnPropertyChanged();
			}
		}

		public string GroupName
		{
			get => groupName;
			set
			{
				if (string.Equals(groupName, value, StringComparison.Ordinal))
					return;

				groupName = value;
				OnPropertyChanged();
			}
		}

		public DateTimeOffset? LastChangeDate
		{
			get => lastChangeDate;
			set
			{
				// DateTimeOffset equality compares the instant, not the offset. If the field holds
				// 10:00 +00:00 and 12:00 +02:00 is assigned, the values are equal and the method
				// returns, so the stored offset stays +00:00.
				if (Equals(lastChangeDate, value))
					return;

				lastChangeDate = value;
				OnPropertyChanged();
			}
		}

		public string LastChangeIp
		{
			get => lastChangeIp;
			set
			{
				if (string.Equals(lastChangeIp, value, StringComparison.Ordinal))
					return;

				lastChangeIp = value;
				OnPropertyChanged();
			}
		}

		public bool AgreementValue
		{
			get => agreementValue;
			set
			{
				// A fresh instance starts false, so only assigning true first triggers a
				// notification.
				if (agreementValue == value)
					return;

				agreementValue = value;
				OnPropertyChanged();
			}
		}

		public string AgreementTranslatedText
		{
			get => agreementTranslatedText;
			set
			{
				if (string.Equals(agreementTranslatedText, value, StringComparison.Ordinal))
					return;

				agreementTranslatedText = value;
				OnPropertyChanged();
			}
		}

		public AgreementModel ShallowCopy()
		{
			// MemberwiseClone copies every field, including those the base class declares, without
			// running any setter, so no notification fires. Reference-type values are shared
			// between the original and the copy, while later property assignments on one leave the
			// other's fields unchanged.
			return (AgreementModel) MemberwiseClone();
		}
	}
}
