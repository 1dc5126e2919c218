/*
 * Event data holding one flag, fixed at construction and read through ShowParameterDifferences,
 * that tells handlers which of two import actions to take.
 */
using System;
using System.Windows;

namespace ModuleUI
{
  public class ImportExpressVIEventArgs : EventArgs
  {
    private bool mShowParameterDifferences; //If true ShowParameterDifferences otherwise SuggestImportVIChecksum

    public ImportExpressVIEventArgs(bool showParameterDifferences)
    {
      mShowParameterDifferences = showParameterDifferences;
    }

    public bool ShowParameterDifferences
    {
      get
      {
        return mShowParameterDifferences;
      }
    }
  }
}
