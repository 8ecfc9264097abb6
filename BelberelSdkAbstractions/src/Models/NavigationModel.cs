/*
 * Describes a navigation target by Id with an AutoPlay flag, and defines equality by Id alone.
 * Equals, the object override and GetHashCode all ignore AutoPlay.
 */
using Dordenor.Sdk.Abstractions.Models;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Models
{
    public class NavigationModel : BaseModel, IEquatable<NavigationModel>
    {
        /// <summary>
        /// With this constructor AutoPlay keeps its default of false.
        /// </summary>
        public NavigationModel(string id)
        {
            Id = id;
        }

        public NavigationModel(string id, bool autoPlay)
        {
            Id = id;
            AutoPlay = autoPlay;
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set
            {
                if (string.Equals(_id, value, StringComparison.Ordinal))
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private bool _autoPlay;
        public bool AutoPlay
        {
            get { return _autoPlay; }
            set
            {
                if (_autoPlay == value)
                {
                    return;
                }

                _autoPlay = value;
                OnPropertyChanged(nameof(AutoPlay));
            }
        }

        public bool Equals(NavigationModel other)
        {
            // string == is an ordinal, case-sensitive comparison, and two null Ids count as equal.
            // Subclass instances inherit this check unchanged.
            return other != null && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            // as yields null for other types, which the typed Equals turns into false.
            var other = obj as NavigationModel;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            var hashCode = 141920072;
            // A null Id hashes to 0 through the default string comparer, so models with null Ids
            // share a hash, as Equals requires.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id);
            return hashCode;
        }
    }
}
