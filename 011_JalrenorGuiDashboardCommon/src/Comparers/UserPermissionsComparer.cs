/*
 * Decides whether two User objects have the same permission set by comparing IsAdmin,
 * IsCurveAdmin(), IsCurveAdminApprover(), IsPublisher and IsFxPublisher(). Users that differ in
 * anything else still compare equal when these five match. The hash combines the same five values,
 * so equal users hash alike.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.Dashboard.Common.Comparers
{
    public class UserPermissionsComparer : IEqualityComparer<User>
    {
        public bool Equals(User x, User y)
        {
            if (x == y) return true;
            if (x == null) return false;
            if (y == null) return false;

            return x.IsAdmin == y.IsAdmin &&
                   x.IsCurveAdmin() == y.IsCurveAdmin() &&
                   x.IsCurveAdminApprover() == y.IsCurveAdminApprover() &&
                   x.IsPublisher == y.IsPublisher &&
                   x.IsFxPublisher() == y.IsFxPublisher();
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public int GetHashCode(User obj) => HashCode.Combine(obj.IsAdmin, obj.IsCurveAdmin(), obj.IsCurveAdminApprover(),
            obj.IsPublisher, obj.IsFxPublisher());
    }
}
