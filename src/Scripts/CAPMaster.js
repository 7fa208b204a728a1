// Shared script of the academic pages (CAPMaster.master).

// Fits the shell's frame to the page it shows.
function ResizeIFrame() {
    if (window.frameElement != null && document.body != null)
        window.frameElement.style.height = (document.body.scrollHeight + 30) + 'px';
}

if (window.addEventListener) window.addEventListener('load', ResizeIFrame);

// The utility buttons under a report (General.AppendUtilityButtons): the report is the element that holds them.
function PrintReport(button) {
    var report = button.parentNode.parentNode;
    var w = window.open('', '_blank');
    w.document.write('<html><head><link rel="stylesheet" href="' + document.location.href.replace(/[^\/]*$/, '') + '../StyleSheet.css"/></head><body>' + report.innerHTML + '</body></html>');
    w.document.close();
    w.print();
}

function ExportReport(button) {
    var html = button.parentNode.parentNode.innerHTML.replace(/<div class="utilityButtons"[\s\S]*?<\/div>/, '');
    var link = document.createElement('a');
    link.href = 'data:application/vnd.ms-excel;charset=utf-8,' + encodeURIComponent('<html><body>' + html + '</body></html>');
    link.download = 'report.xls';
    document.body.appendChild(link);
    link.click();
    document.body.removeChild(link);
}

// A busy message in the element id while show is true.
function showProcessDialog(id, show) {
    var div = document.getElementById(id);
    if (div == null) return;
    div.innerHTML = show ? '<div class="style24">Please wait...</div>' : '';
}

// The header checkbox of the column col of the table checks or clears the column's row checkboxes.
function OnClickHeaderCheckBox(tableId, col, chk, unused) {
    var rows = document.getElementById(tableId).rows;
    for (var i = 1; i < rows.length; i++) {
        var box = rows[i].cells.length > col ? rows[i].cells[col].querySelector('input[type=checkbox]') : null;
        if (box != null && !box.disabled) box.checked = chk.checked;
    }
}

// The header checkbox is checked when every row checkbox of the column is.
function OnClickRowCheckBox(tableId, col, unused) {
    var rows = document.getElementById(tableId).rows;
    var all = true;
    for (var i = 1; i < rows.length; i++) {
        var box = rows[i].cells.length > col ? rows[i].cells[col].querySelector('input[type=checkbox]') : null;
        if (box != null && !box.checked) all = false;
    }
    var head = rows[0].cells[col].querySelector('input[type=checkbox]');
    if (head != null) head.checked = all;
}

// The text of the chosen option of a select ('' when there is none).
function _getComboText(select) {
    return select != null && select.selectedIndex >= 0 ? select.options[select.selectedIndex].text : '';
}

// The w.e.f. date of a timetable change: today (dd/MM/yyyy) when it lies within the semester from start to end
// (dd/MM/yyyy), else '01/01/1800', which the timetable pages take as "outside the semester".
function getWEF(start, end) {
    var toDate = function (text) {
        var p = String(text).split('/');
        return p.length == 3 ? new Date(p[2], p[1] - 1, p[0]) : null;
    };
    var now = new Date(), today = new Date(now.getFullYear(), now.getMonth(), now.getDate());
    var from = toDate(start), to = toDate(end);
    if (from == null || to == null || today < from || today > to) return '01/01/1800';
    var two = function (n) { return (n < 10 ? '0' : '') + n; };
    return two(today.getDate()) + '/' + two(today.getMonth() + 1) + '/' + today.getFullYear();
}

// Shows the element id as a modal jQuery UI dialog; the object returned shows it again (show) or closes it (hide).
function showModalPopup(id, title, width, height, top, resizable, draggable) {
    var dialog = $('#' + id).dialog({ modal: true, title: title, width: width, minHeight: height, resizable: resizable, draggable: draggable });
    return { show: function () { dialog.dialog('open'); }, hide: function () { dialog.dialog('close'); } };
}
