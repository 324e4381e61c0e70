using System;
using System.IO;
using System.Windows;
using MapControl;

namespace GalraNo.Models
{
    /// <summary>
    /// The map's tile layer, chosen by name: "OpenStreetMap" (the online tiles at the saved
    /// MapURL) or "MBTiles" (the offline tile file Data/offline.mbtiles).
    /// </summary>
    public class MapLayers : MapViewModelBase
    {
        private string currentMapLayerName;
        private UIElement currentMapLayer;

        /// <summary>
        /// Setting the name builds the layer anew, so a URL saved since the last change is used.
        /// </summary>
        public string CurrentMapLayerName
        {
            get { return currentMapLayerName; }
            set
            {
                currentMapLayerName = value;
                string uriFormat = value == "MBTiles"
                    ? Path.Combine(Environment.CurrentDirectory, "Data", "offline.mbtiles")
                    : Properties.Settings.Default.MapURL;
                CurrentMapLayer = new MapTileLayer { TileSource = new TileSource { UriFormat = uriFormat } };
                RaisePropertyChanged("CurrentMapLayerName");
            }
        }

        public UIElement CurrentMapLayer
        {
            get { return currentMapLayer; }
            private set
            {
                currentMapLayer = value; RaisePropertyChanged("CurrentMapLayer");
            }
        }
    }

    /// <summary>
    /// Data context of the Location page's map.
    /// </summary>
    public class MapViewModel : MapViewModelBase
    {
        public MapLayers MapLayers { get; } = new MapLayers();
    }
}
