/*
 * Defines event argument types that carry what changed: a container change kind, a signature
 * update with its line, signature and action, and a rights-group change. Each type only stores
 * what its constructor receives.
 */
using System;

namespace TELVILIO.Taceo.Core {
    public class ContainerChangeArgs : EventArgs {

        /// <summary>
        /// Starts as NONE, but the only constructor always replaces it with the value passed in.
        /// </summary>
        public ContainerChanges Change = ContainerChanges.NONE;

        public ContainerChangeArgs ( ContainerChanges change ) {

            Change = change;
        }
    }

    public class SignatureUpdatedEventArgs : EventArgs {
        public RMCSiglineNode SignatureLine;
        public RMCSignatureNode Signature;
        public SignatureUpdatedAction Action = SignatureUpdatedAction.NONE;

        public SignatureUpdatedEventArgs ( RMCSiglineNode line, RMCSignatureNode sig, SignatureUpdatedAction action ) {
            Signature = sig;
            SignatureLine = line;
            Action = action;
        }

    }

    public class RightsGroupUpdatedEventArgs : EventArgs {
        private RMCRightsGroupNode nameChanged;
        private RMCRightsGroupNode[] addedGroups;
        private RMCRightsGroupNode[] removedGroups;

        /// <summary>
        /// Rename case: AddedGroups and RemovedGroups stay null.
        /// </summary>
        public RightsGroupUpdatedEventArgs ( RMCRightsGroupNode nameChanged ) {
            this.nameChanged = nameChanged;
        }

        /// <summary>
        /// Membership case: NameChanged stays null, so a handler can tell the two kinds apart by
        /// checking which properties are null. The arrays are stored as passed, so the caller and
        /// this object refer to the same arrays.
        /// </summary>
        public RightsGroupUpdatedEventArgs ( RMCRightsGroupNode[] addedGroups, RMCRightsGroupNode[] removedGroups ) {
            this.addedGroups = addedGroups;
            this.removedGroups = removedGroups;
        }

        public RMCRightsGroupNode NameChanged {
            get {
                return nameChanged;
            }
        }

        public RMCRightsGroupNode[] AddedGroups {
            get {
                return addedGroups;
            }
        }

        public RMCRightsGroupNode[] RemovedGroups {
            get {
                return removedGroups;
            }
        }

    }
}
