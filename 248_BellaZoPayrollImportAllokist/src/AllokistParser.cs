/*
 * Reads a yearly workbook into twelve AllokistPage objects, treating sheet indexes 0 to 11 as
 * months 1 to 12 and taking the year from the first sheet's top-left cell. Each sheet has a fixed
 * layout: employee numbers run across row 3 from column 2, and their average rates sit in row 7 in
 * the same columns. From row 10 down there is one row per project, with hours in those same
 * columns. Column position is the only link between an employee and their rate and hours.
 */
using System;
using System.Collections.Generic;
using C1.C1Excel;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportAllokist
{
    public class AllokistParser
    {
        public static IEnumerable<AllokistPage> Parse(String fileName)
        {
            var book = new C1XLBook();
            book.Load(fileName);
            var pages = new List<AllokistPage>();
            var year = GetYear(book);
            System.Windows.Forms.MessageBox.Show(String.Format("Allokist (Jahr {0}) wird analysiert, dies kann einen kleinen Moment dauern... ", year));
            for (var i = 0; i < 12; ++i)
            {
                var month = i + 1;
                pages.Add(Parse(book.Sheets[i], year, month));
            }
            return pages;
        }

        private static decimal GetAverageCausationRate(XLSheet sheet, int offset)
        {
            // offset is the employee's position in EmployeeNumbers, so the first employee's rate
            // is read from column 2 and the third employee's from column 4. A failed read gives 0.
            var column = 2 + offset;
            var causationRate = 0M;
            try
            {
                causationRate = Convert.ToDecimal(sheet.GetCell(7, column).Value);
            }
            catch
            {}
            return causationRate;
        }

        private static decimal? GetDecimal(XLSheet sheet, int row, int col)
        {
            try
            {
                return Convert.ToDecimal(sheet.GetCell(row, col).Value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IEnumerable<int> GetEmployeeNumbers(XLSheet sheet)
        {
            var list = new List<int>();
            var column = 2;
            // Stops at the first column whose cell is missing or whose value cannot be converted
            // to an int, so the list ends at the first such gap in row 3.
            while (true)
            {
                var number = GetInt(sheet, 3, column);
                if(!number.HasValue)
                {
                    break;
                }
                list.Add(number.Value);
                ++column;
            }
            return list;
        }

        private static int? GetInt(XLSheet sheet, int row, int col)
        {
            try
            {
                return Convert.ToInt32(sheet.GetCell(row, col).Value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int GetYear(C1XLBook book)
        {
            var cell = (String)book.Sheets[0].GetCell(0, 0).Value;
            // Requires the cell to hold a string whose last four characters are digits. Otherwise
            // the cast or Int32.Parse throws, and the whole import fails.
            return Int32.Parse(cell.Substring(cell.Length - 4, 4));
        }

        private static AllokistPage Parse(XLSheet sheet, int year, int month)
        {
            var page = new AllokistPage(year, month);
            // Employee numbers must be set first, because SetAverageCausationRate throws for
            // numbers not on the page and SetCausations walks the same list.
            SetEmployeeNumbers(page, sheet);
            SetAverageCausationRates(page, sheet);
            SetCausations(page, sheet);
            return page;
        }

        private static void SetAverageCausationRates(AllokistPage page, XLSheet sheet)
        {
            var offset = 0;
            foreach (var employeeNumber in page.EmployeeNumbers)
            {
                page.SetAverageCausationRate(employeeNumber, GetAverageCausationRate(sheet, offset));
                ++offset;
            }
        }

        private static void SetCausations(AllokistPage page, XLSheet sheet)
        {
            // Page informations start at line 10
            var row = 10;
            // Walks down until a row has no cell in column 0. Rows with empty text in column 0 or
            // column 1 are skipped, and the column 0 text becomes the project number.
            while (sheet.GetCell(row, 0) != null)
            {
                var prefix = GetString(sheet, row, 0);
                var name = GetString(sheet, row, 1);
                if (String.IsNullOrEmpty(prefix))
                {
                    ++row;
                    continue;
                }
                if (!String.IsNullOrEmpty(name))
                {
                    var col = 2;
                    foreach (var employeeNumber in page.EmployeeNumbers)
                    {
                        var value = GetDecimal(sheet, row, col);
                        // Empty, unconvertible and zero cells store nothing, so a project appears
                        // for an employee only with a nonzero amount. For example, 0 in column 3
                        // leaves the second employee without that project.
                        if (value.HasValue && value.Value != 0)
                        {
                            page.SetHours(employeeNumber, prefix, value.Value);
                        }
                        ++col;
                    }
                }
                ++row;
            }
        }

        private static String GetString(XLSheet sheet, int row, int col)
        {
            return sheet.GetCell(row, col).GetIfNotNull(c => c.Value.GetIfNotNull(v => v.ToString(), String.Empty),
                                                        String.Empty);
        }

        private static void SetEmployeeNumbers(AllokistPage page, XLSheet sheet)
        {
            page.EmployeeNumbers = GetEmployeeNumbers(sheet);
        }
    }
}
