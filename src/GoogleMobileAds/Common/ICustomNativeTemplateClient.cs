using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Represents one loaded custom-template ad. Keys for GetText and GetImageByteArray are asset
    /// names, as listed by GetAvailableAssetNames. Both lookups can return null, so check the
    /// result before use.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        //Returns the id (corresponds to google_ad_format) of this template.
        string GetTemplateId();

        //Returns the asset that corresponds to the assetName as a byte[]. The
        //assets that are supported are "Image" and "Video". This may
        //return null under the following conditions:
        //1) "Image" is not represented by an image asset.
        //2) The url (download link) for the image assets could not be parsed.
        //3) The image could not be downloaded.
        //4) The resulting byte[] could not be converted to a Bitmap.
        //5) "Video" is not represented by a video asset.
        byte[] GetImageByteArray(string key);


        //Returns the assetNames of all available assets 
        List<string> GetAvailableAssetNames();


        //Returns the string that corresponds to the assetName of the asset.
        //This may return null under the following conditions:
        //1) The asset corresponding to the assetName is not a string.
        //2) The assetName is not a valid name, e.g. "Image" is an
        //   asset but not a string so calling
        //   getText("Image") returns null.
        string GetText(string key);


        //Called when the corresponding asset view has been clicked.
        void PerformClick(string assetName);

        //Called when the ad has been displayed.
        void RecordImpression();
    }
}
