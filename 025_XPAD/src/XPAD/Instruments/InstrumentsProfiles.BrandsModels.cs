/*
 * Builds the brand and model choices for each instrument type and maps a numeric instrument ID
 * back to a brand and model pair. GetBrandsList appends the brands for a type, and GetModelsList
 * appends the models for a chosen brand under that type. GetBrandAndModel resolves a stored ID to
 * the same strings those lists hold, so the three methods must be edited together. Some brands and
 * models appear only when LicenseManager reports certain features. Results go into caller-supplied
 * lists or out parameters, and nothing is kept between calls.
 */
using MIRITIA.Instruments;
using Surveying;

using System.Collections;
namespace XPAD.Instruments
{
  public partial class InstrumentsProfiles
  {
    /// <summary>
    /// Appends to lstBrands, in the order shown, the brands offered for type. The list is never
    /// cleared, so a caller that reuses a list sees the new brands after any old entries. Types
    /// with no branch here, such as CircleReflector, add nothing.
    /// </summary>
    public static void GetBrandsList(InstrumentType type, System.Collections.ArrayList lstBrands)
    {
      if (type == InstrumentType.itGPSRover)
      {
        lstBrands.Add(LocalizedString02);
        lstBrands.Add(LocalizedString01);

        // The two extra GNSS brands exist only when licence feature eighteen is on. The pack pole
        // branch below adds only the first of them, which matches GetModelsList giving
        // LocalizedString17 models only for itGPSRover.
        if (LicenseManager.IsFeatureEighteen())
        {
          lstBrands.Add(LocalizedString16);
          lstBrands.Add(LocalizedString17);
        }
      }
      else if (type == InstrumentType.PackPole)
      {
        lstBrands.Add(LocalizedString02);
        lstBrands.Add(LocalizedString01);

        if (LicenseManager.IsFeatureEighteen())
        {
          lstBrands.Add(LocalizedString16);
        }
      }
      else if (type == InstrumentType.itTotalStation)
      {
        // LocalizedString02 and LocalizedString03 are reused across several types, so
        // GetModelsList must also test the type to tell their model sets apart.
        lstBrands.Add(LocalizedString06);
        lstBrands.Add(LocalizedString10);
        lstBrands.Add(LocalizedString02);
        lstBrands.Add(LocalizedString03);
        lstBrands.Add(LocalizedString07);
        lstBrands.Add(LocalizedString04);
        lstBrands.Add(LocalizedString08);
        lstBrands.Add(LocalizedString11);
        lstBrands.Add(LocalizedString09);
      }
      else if (type == InstrumentType.itLaserDisto)
      {
        lstBrands.Add(LocalizedString03);
        lstBrands.Add(LocalizedString15);
      }
      else if (type == InstrumentType.itESounder)
      {
        lstBrands.Add(LocalizedString12);
        lstBrands.Add(LocalizedString13);
      }
      else if (type == InstrumentType.itLocator)
      {
        lstBrands.Add(LocalizedString14);
      }
    }

    /// <summary>
    /// Appends the models of sBrand for instrument type tp to lstModels, again without clearing the
    /// list. sBrand is matched by string value against the same constants GetBrandsList hands out,
    /// so any other string matches no branch and leaves the list unchanged. Most brands also test
    /// tp, and a brand paired with a type it has no branch for adds nothing.
    /// </summary>
    public static void GetModelsList(InstrumentType tp, string sBrand, ArrayList lstModels)
    {
      // This brand and LocalizedString06 further down ignore tp and give the same models for any
      // type.
      if (sBrand == LocalizedString01)
      {
        lstModels.Add(LocalizedString20);
        lstModels.Add(LocalizedString18);// NMEA Generic
        lstModels.Add(LocalizedString19);
      }
      else if (sBrand == LocalizedString05)
      {
        lstModels.Add(LocalizedString26);
      }
      else if (sBrand == LocalizedString02)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          // Two extra models go ahead of the rest when feature flag FeatureFive exceeds 71 or
          // feature nine is on. For example, a flag value of 72 adds them, while 71 alone does
          // not.
          if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureFive] > 71 || LicenseManager.IsFeatureNine())
          {
            lstModels.Add(LocalizedString37);
            lstModels.Add(LocalizedString35);
          }
          // These five models are offered whatever the licence state.
          lstModels.Add(LocalizedString33);
          lstModels.Add(LocalizedString34);
          lstModels.Add(LocalizedString32);
          lstModels.Add(LocalizedString31);
          lstModels.Add(LocalizedString30);
        }
        else
        {
          // Any type other than itTotalStation, including PackPole and itGPSRover, gets this model
          // list for this brand.
          lstModels.Add(LocalizedString22);
          lstModels.Add(LocalizedString21);
          lstModels.Add(LocalizedString23);
          lstModels.Add(LocalizedString24);
          lstModels.Add(LocalizedString25);
        }
      }
      else if (sBrand == LocalizedString03)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString40);
          lstModels.Add(LocalizedString39);
          lstModels.Add(LocalizedString41);
          lstModels.Add(LocalizedString43);
          lstModels.Add(LocalizedString42);
          // This is the same licence test as for LocalizedString02, but here the extra model is
          // appended last rather than first.
          if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureFive] > 71 || LicenseManager.IsFeatureNine())
            lstModels.Add(LocalizedString44);
        }
        else if (tp == InstrumentType.PackPole)
        {
          // Returning here leaves lstModels as it was, the same result as adding nothing, so this
          // brand offers no model for a pack pole or a circle reflector.
          return;
        }
        else if (tp == InstrumentType.CircleReflector)
        {
          return;
        }
        else if (tp == InstrumentType.itLaserDisto)
        {
          // Laser distance models share this brand with total stations and are told apart only by
          // tp.
          lstModels.Add(LocalizedString55);
          lstModels.Add(LocalizedString56);
        }
      }
      else if (sBrand == LocalizedString08)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString45);
          lstModels.Add(LocalizedString46);
        }
      }
      else if (sBrand == LocalizedString09)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString49);
          lstModels.Add(LocalizedString48);
        }
      }
      else if (sBrand == LocalizedString11)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString51);
          lstModels.Add(LocalizedString52);
          lstModels.Add(LocalizedString53);
        }
      }
      else if (sBrand == LocalizedString04)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString54);
        }
      }
      else if (sBrand == LocalizedString10)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString50);
        }
      }
      else if (sBrand == LocalizedString06)
      {
        lstModels.Add(LocalizedString29);
      }
      else if (sBrand == LocalizedString07)
      {
        if (tp == InstrumentType.itTotalStation)
        {
          lstModels.Add(LocalizedString47);
        }
      }
      else if (sBrand == LocalizedString13)
      {
        if (tp == InstrumentType.itESounder)
        {
          lstModels.Add(LocalizedString58);
        }
      }
      else if (sBrand == LocalizedString12)
      {
        if (tp == InstrumentType.itESounder)
        {
          lstModels.Add(LocalizedString59);
        }
      }
      else if (sBrand == LocalizedString14)
      {
        if (tp == InstrumentType.itLocator)
        {
          lstModels.Add(LocalizedString60);
        }
      }
      else if (sBrand == LocalizedString16)//[StonexGnss]
      {
        // Offered for both rover and pack pole, matching the two types under which GetBrandsList
        // lists this brand when feature eighteen is on.
        if (tp == InstrumentType.itGPSRover || tp == InstrumentType.PackPole)
        {
          lstModels.Add(LocalizedString27);
        }
      }
      else if (sBrand == LocalizedString17)//[HitargetGnss]
      {
        if (tp == InstrumentType.itGPSRover)
        {
          lstModels.Add(LocalizedString28);
        }
      }
      else if (sBrand == LocalizedString15)
      {
        if (tp == InstrumentType.itLaserDisto)
        {
          lstModels.Add(LocalizedString57);
        }
      }
    }

    /// <summary>
    /// Resolves a numeric instrument ID to its brand and model strings by testing the ID_ constants
    /// in turn, and the first equal constant wins. Each pair returned is one that GetModelsList
    /// offers under the same brand, apart from the two noted below. A new model therefore needs an
    /// ID, a branch here and an entry there.
    /// </summary>
    public static void GetBrandAndModel(int iID, out string sBrand, out string sModel)
    {
      if (iID == ID_GPS_NMEA_GENERIC)
      {
        sBrand = LocalizedString01;
        sModel = LocalizedString18;
      }
      else if (iID == ID_GPS_NMEA_SIMULATION)
      {
        sBrand = LocalizedString01;
        sModel = LocalizedString19;
      }
      else if (iID == ID_GPS_NMEA_GPSHW)
      {
        sBrand = LocalizedString01;
        sModel = LocalizedString20;
      }
      else if (iID == ID_GPS_PREXISO_GNSS)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString21;
      }
      else if (iID == ID_GPS_ZALNOLIX_ZENITH15)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString22;
      }
      else if (iID == ID_GPS_ZALNOLIX_ZENITH25)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString23;
      }
      else if (iID == ID_TPS_MANUAL)
      {
        // The manual total station belongs to brand LocalizedString06, whose single model
        // GetModelsList gives for any type.
        sBrand = LocalizedString06;
        sModel = LocalizedString29;
      }
      else if (iID == ID_TPS_ZALNOLIX_GSIONLINE)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString30;
      }
      else if (iID == ID_TPS_ZALNOLIX_GEOCOM)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString33;
      }
      else if (iID == ID_TPS_ZALNOLIX_GEOCOM_ZOOM2550)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString34;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZIPP20)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString31;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZOOM40)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString32;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZOOM80)
      {
        sBrand = LocalizedString02;
        // ID_TPS_ZALNOLIX_ZOOM80 and ID_TPS_ZALNOLIX_ZOOM90 map to the two models that
        // GetModelsList offers only under the FeatureFive or feature nine test. This lookup still
        // resolves them without any licence check.
        sModel = LocalizedString35;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZOOM80_BTLR)
      {
        // The models set here and for ID_TPS_ZALNOLIX_ZOOM90_BTLR are returned by this lookup, but
        // GetModelsList never offers them.
        sBrand = LocalizedString02;
        sModel = LocalizedString36;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZOOM90)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString37;
      }
      else if (iID == ID_TPS_ZALNOLIX_ZOOM90_BTLR)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString38;
      }
      else if (iID == ID_GPS_ZALNOLIX_ZENITH35)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString24;
      }
      else if (iID == ID_GPS_ZALNOLIX_ZENITH35PRO)
      {
        sBrand = LocalizedString02;
        sModel = LocalizedString25;
      }

      else if (iID == ID_TPS_ALRINOR_GEOCOM)
      {
        // The ID_TPS_ALRINOR IDs below and the laser distance IDs further down all use brand
        // LocalizedString03, and only the model string differs.
        sBrand = LocalizedString03;
        sModel = LocalizedString41;
      }
      else if (iID == ID_TPS_ALRINOR_GEOCOMAUTO)
      {
        sBrand = LocalizedString03;
        sModel = LocalizedString43;
      }
      else if (iID == ID_TPS_ALRINOR_FLEXLINEPLUS)
      {
        sBrand = LocalizedString03;
        sModel = LocalizedString40;
      }
      else if (iID == ID_TPS_ALRINOR_GSIONLINE)
      {
        sBrand = LocalizedString03;
        sModel = LocalizedString42;
      }
      else if (iID == ID_TPS_ALRINOR_GEOCOM_1200)
      {
        sBrand = LocalizedString03;
        sModel = LocalizedString44;
      }
      else if (iID == ID_TPS_SOKKIA_SET)
      {
        sBrand = LocalizedString08;
        sModel = LocalizedString46;
      }
      else if (iID == ID_TPS_SOKKIA_BASIC)
      {
        sBrand = LocalizedString08;
        sModel = LocalizedString45;
      }
      else if (iID == ID_TPS_NIKON_STANDARD)
      {
        sBrand = LocalizedString07;
        sModel = LocalizedString47;
      }
      else if (iID == ID_TPS_TOPCON_GTS)
      {
        sBrand = LocalizedString11;
        sModel = LocalizedString51;
      }
      else if (iID == ID_TPS_TOPCON_GPT)
      {
        sBrand = LocalizedString11;
        sModel = LocalizedString52;
      }
      else if (iID == ID_TPS_TOPCON_GPT_MOTORIZED)
      {
        sBrand = LocalizedString11;
        sModel = LocalizedString53;
      }
      else if (iID == ID_TPS_PENTAX_BASIC)
      {
        sBrand = LocalizedString04;
        sModel = LocalizedString54;
      }
      else if (iID == ID_TPS_BRIMETO_5600)
      {
        sBrand = LocalizedString09;
        sModel = LocalizedString49;
      }
      else if (iID == ID_TPS_BRIMETO_3600)
      {
        sBrand = LocalizedString09;
        sModel = LocalizedString48;
      }
      else if (iID == ID_TPS_GEODIMETER_600)
      {
        sBrand = LocalizedString10;
        sModel = LocalizedString50;
      }
      else if (iID == ID_LASERDISTO_ALRINOR_DISTO)
      {
        // These pairs are offered by GetModelsList only when tp is itLaserDisto.
        sBrand = LocalizedString03;
        sModel = LocalizedString55;
      }
      else if (iID == ID_LASERDISTO_ALRINOR_DISTO_BLE)
      {
        sBrand = LocalizedString03;
        sModel = LocalizedString56;
      }
      else if (iID == ID_LASERDISTO_BOSCH_DISTO)
      {
        sBrand = LocalizedString15;
        sModel = LocalizedString57;
      }
      else if (iID == ID_ESOUNDER_OHMEX_SONARMITE)
      {
        sBrand = LocalizedString13;
        sModel = LocalizedString58;
      }
      else if (iID == ID_ESOUNDER_SIMULATION)
      {
        sBrand = LocalizedString12;
        sModel = LocalizedString59;
      }
      else if (iID == ID_LOCATOR_EZICAT)
      {
        sBrand = LocalizedString14;
        sModel = LocalizedString60;
      }
      else if (iID == ID_GPS_STONEX_S10)//[StonexGnss]
      {
        // GetBrandsList offers this brand only when feature eighteen is on, but this lookup
        // resolves the ID regardless of licence, so a stored ID still maps to its names.
        sBrand = LocalizedString16;
        sModel = LocalizedString27;
      }
      else if (iID == ID_GPS_HITARGET_QBOX8)//[HitargetGnss]
      {
        sBrand = LocalizedString17;
        sModel = LocalizedString28;
      }

      else
      {
        // Every path must assign both out parameters. An unrecognised ID yields an empty brand and
        // an empty model rather than an exception, so callers see empty strings when nothing
        // matches.
        sBrand = "";
        sModel = "";
      }
    }
  }
}
