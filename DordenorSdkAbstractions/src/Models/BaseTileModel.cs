/*
 * Base of the bindable tile models: the tile identity, its layout kind and data attached by the caller.
 */
namespace Dordenor.Sdk.Abstractions.Models
{
    public class BaseTileModel : BaseModel, IBaseTileModel
    {
        private string id;
        private string type;
        private string codename;
        private int originEntityId;
        private string mobileLayoutKind;
        private object additionalData;
        private string imageRole;
        private double tileWidth;
        private double tileHeight;

        public string Id
        {
            get => id;
            set
            {
                if (Equals(id, value))
                {
                    return;
                }

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Type
        {
            get => type;
            set
            {
                if (Equals(type, value))
                {
                    return;
                }

                type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public string Codename
        {
            get => codename;
            set
            {
                if (Equals(codename, value))
                {
                    return;
                }

                codename = value;
                OnPropertyChanged(nameof(Codename));
            }
        }

        public int OriginEntityId
        {
            get => originEntityId;
            set
            {
                if (originEntityId == value)
                {
                    return;
                }

                originEntityId = value;
                OnPropertyChanged(nameof(OriginEntityId));
            }
        }

        public string MobileLayoutKind
        {
            get => mobileLayoutKind;
            set
            {
                if (Equals(mobileLayoutKind, value))
                {
                    return;
                }

                mobileLayoutKind = value;
                OnPropertyChanged(nameof(MobileLayoutKind));
            }
        }

        public object AdditionalData
        {
            get => additionalData;
            set
            {
                if (Equals(additionalData, value))
                {
                    return;
                }

                additionalData = value;
                OnPropertyChanged(nameof(AdditionalData));
            }
        }

        public string ImageRole
        {
            get => imageRole;
            set
            {
                if (Equals(imageRole, value))
                {
                    return;
                }

                imageRole = value;
                OnPropertyChanged(nameof(ImageRole));
            }
        }

        public double TileWidth
        {
            get => tileWidth;
            set
            {
                if (tileWidth == value)
                {
                    return;
                }

                tileWidth = value;
                OnPropertyChanged(nameof(TileWidth));
            }
        }

        public double TileHeight
        {
            get => tileHeight;
            set
            {
                if (tileHeight == value)
                {
                    return;
                }

                tileHeight = value;
                OnPropertyChanged(nameof(TileHeight));
            }
        }
    }
}
