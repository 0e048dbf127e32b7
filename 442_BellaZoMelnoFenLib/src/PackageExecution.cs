using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class PackageExecution<T>
    {
        /// <summary>
        /// Hands the list to executePart in packages of packageSize; after each package
        /// reportProgress gets the number of objects done and the package's size.
        /// </summary>
        /// <returns>false when cancelled before the last package</returns>
        public static bool ExecuteInPackages(IEnumerable<T> list, int packageSize, Action<IEnumerable<T>> executePart,
            Action<int, int> reportProgress, Func<bool> cancellationPending)
        {
            Condition.ArgumentIsNotNull(list, nameof(list));
            Condition.ArgumentIs(packageSize, s => s > 0, nameof(packageSize));
            var items = list.ToList();
            var done = 0;
            while (done < items.Count)
            {
                if (cancellationPending())
                {
                    return false;
                }
                var package = items.Skip(done).Take(packageSize).ToList();
                executePart(package);
                done += package.Count;
                reportProgress(done, package.Count);
            }
            return true;
        }
    }
}
